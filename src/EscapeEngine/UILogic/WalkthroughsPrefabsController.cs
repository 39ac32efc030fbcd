/*
 * Drives the sliding strip of level tiles in the walkthrough menu. The visible tiles show
 * consecutive entries of the full level list from startPrefabsIndex, and one spare tile is used
 * for animation. MovePrefabsToSide either refills the tiles at once or fills the spare and lets
 * Update slide everything by one spacing over moveTime. Update then rotates the spare into the
 * array and snaps the positions.
 */
using UnityEngine;
using System;


namespace EscapeEngine.UILogic
{
	public class WalkthroughsPrefabsController : MonoBehaviour 
	{
		//
		[SerializeField]
		private float minXPosition = -250;
		[SerializeField]
		private float maxXPosition = 250;
		[SerializeField]
		private float distanceBetweenPrefabs = 250;				// 250
		[SerializeField]
		private float moveTime = 0.5f;
		[SerializeField]
		private GameObject[] prefabLevelList;
		[SerializeField]
		private GameObject additionalLevelPrefab;
		[SerializeField]
		private bool useAnimation = false;
		//
		private int activePrefabsCount = 3;		// 3
		//
		//
		private float leftTime;
		private float currentStep;
		private bool isMoveLeft = false;
		private bool isMove = false;
		private bool wasInit = false;

		//
		private int levelsCount;
		private int startPrefabsIndex;
		//
		//					   Properties					   //		
		//
		public int StartPrefabIndex
		{
			get {return startPrefabsIndex;}
		}

		//					   Methods						   //
		//
		public void Start()
		{
			// Start is public and is also called by the menu controller. wasInit keeps a second
			// call from reloading the tiles.
			if (wasInit) return;
			//
			startPrefabsIndex = PackConfigManager.Instance.GetLastCompletedFullLevelIndex();
			// Clamps the start so three tiles fit. With 10 levels and a last completed index of 8,
			// 10-1-8 = 1 < 3, so the start becomes 7.
			if (PackConfigManager.Instance.GetFullLevelList().Count - 1 - startPrefabsIndex < activePrefabsCount)
			{
				startPrefabsIndex = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;
			}

			for(int i = 0; i < prefabLevelList.Length; i++)
			{
				LoadLevelInformation(prefabLevelList[i], startPrefabsIndex + i);
			}

			wasInit = true;
		}

		// MovePrefabsToSide
		public void MovePrefabsToSide(int nextLevelIndex, bool bMoveToLeft)
		{
			if (isMove) return;

			if (bMoveToLeft == true)
			{
				// Allows one step past count-3, so the last tile can show index count, which is
				// the secret room. With 10 levels the start can reach 8, showing 8, 9 and 10.
				int nMaxLevelIndex = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;
				nMaxLevelIndex++;

				if (startPrefabsIndex >= nMaxLevelIndex) return;

				if(!useAnimation)
				{
					for(int i = 0; i < prefabLevelList.Length; i++)
					{
						LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
					}
					startPrefabsIndex = nextLevelIndex;

					return;
				}
				

				// The incoming tile is start+2, the third tile of the new window. It is parked one
				// spacing to the right of the last visible tile.
				LoadLevelInformation(additionalLevelPrefab, nextLevelIndex + 2);
				startPrefabsIndex = nextLevelIndex;
				additionalLevelPrefab.transform.localPosition = prefabLevelList[prefabLevelList.Length - 1].transform.localPosition +
					Vector3.right * distanceBetweenPrefabs;
			}

			if (bMoveToLeft == false)
			{
				if (startPrefabsIndex == 0) return;

				if(!useAnimation)
				{
					for(int i = 0; i < prefabLevelList.Length; i++)
					{
						LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
					}
					startPrefabsIndex = nextLevelIndex;
					return;
				}

				// Moving right, the incoming tile shows the new first index and is parked one
				// spacing to the left of the first tile.
				LoadLevelInformation(additionalLevelPrefab, nextLevelIndex);
				startPrefabsIndex = nextLevelIndex;
				additionalLevelPrefab.transform.localPosition = prefabLevelList[0].transform.localPosition +
					Vector3.left * distanceBetweenPrefabs;

			}

			// Only the animated path gets here. isMove blocks further calls until Update ends the
			// slide.
			leftTime = moveTime;
			isMoveLeft = bMoveToLeft;
			isMove = true;
		}
		
		//
		private void LoadLevelInformation(GameObject levelUIObject, int levelIndex)
		{
			levelUIObject.GetComponent<WalkthroughsUIClickController>().CurrentLevelIndex = levelIndex;
			WalkthroughsUIController walkUIController = levelUIObject.GetComponent<WalkthroughsUIController>();

			// An index equal to the list count stands for the secret room. It is shown open only
			// once the item is collected.
			if (levelIndex != PackConfigManager.Instance.GetFullLevelList().Count)
			{
				GameLevel gameLevelInfo = PackConfigManager.Instance.GetFullLevelList()[levelIndex];

				// Setting state
				switch(gameLevelInfo.CurrentLevelState)
				{
				case LevelState.Level_Lock:
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Lock);
					break;
				case LevelState.Level_Close:
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Close);
					break;
				case LevelState.Level_Open:
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Open);
					break;
				case LevelState.Level_Complete:
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Complete);
					break;
				case LevelState.Level_Hidden:
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Hidden);
					break;
				}


				walkUIController.SetBackgroundImage(gameLevelInfo.LevelSceneName, true);
				walkUIController.SetCaption(Localization.Get(gameLevelInfo.LevelName));
			}
			else
			{
				if (GameManager.Instance.IsItemCollected == true)
				{
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Open);
				}
				else
				{
					walkUIController.SetWalkthroughsState(UIWalkthroughsState.walkthroughs_Lock);
				}

				walkUIController.SetBackgroundImage("SecretRoom", true);
				walkUIController.SetCaption(Localization.Get("secretRoom"));
			}
		}

		void Update()
		{
			if (!isMove) return;

			// The per-frame step covers the spacing within moveTime. At 60 fps with 0.5 s and 250
			// units, that is about 8.3 units per frame.
			currentStep = (Time.deltaTime / moveTime) * distanceBetweenPrefabs;
			leftTime -= Time.deltaTime;


			//
			for(int i = 0; i < prefabLevelList.Length; i++)
			{
				if (isMoveLeft) 
				{
					prefabLevelList[i].transform.localPosition += Vector3.left * currentStep;
				}
				else 
				{
					prefabLevelList[i].transform.localPosition += Vector3.right * currentStep;
				}
			}

			//
			if (isMoveLeft) additionalLevelPrefab.transform.localPosition += Vector3.left * currentStep;
			else additionalLevelPrefab.transform.localPosition += Vector3.right * currentStep;

			//
			if (leftTime <= 0f)
			{
				// When the slide ends, the tile that left becomes the new spare and the old spare
				// takes the freed end of the array.
				isMove = false;

				GameObject outgoingPrefab;
				Vector3 startPosition;
				//
				if (isMoveLeft)
				{
					outgoingPrefab = prefabLevelList[0];
					for(int i = 0; i < prefabLevelList.Length - 1; i++) 
					{
						prefabLevelList[i] = prefabLevelList[i + 1];
					}
					prefabLevelList[prefabLevelList.Length - 1] = additionalLevelPrefab;
					additionalLevelPrefab = outgoingPrefab;
				}
				else
				{
					outgoingPrefab = prefabLevelList[prefabLevelList.Length - 1];
					for(int i = prefabLevelList.Length - 1; i > 0; i--) 
					{
						prefabLevelList[i] = prefabLevelList[i - 1];
					}
					prefabLevelList[0] = additionalLevelPrefab;
					additionalLevelPrefab = outgoingPrefab;
				}

				// Positions are snapped because the summed steps can overshoot on the last frame.
				// With the defaults the tiles land at -250, 0 and 250.
				startPosition = prefabLevelList[0].transform.localPosition;
				startPosition.x = minXPosition;

				for(int i = 0; i < prefabLevelList.Length - 1; i ++)
				{
					prefabLevelList[i].transform.localPosition = startPosition;
					startPosition.x += distanceBetweenPrefabs;
				}
				startPosition.x = maxXPosition;
				prefabLevelList[prefabLevelList.Length - 1].transform.localPosition = startPosition;

			}

		}


	}
}
