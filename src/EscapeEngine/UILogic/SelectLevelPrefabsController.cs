/*
 * Shows a sliding window of level cards over the full level list: prefabLevelList holds the
 * visible cards and additionalLevelPrefab holds one spare. Start picks the first shown level.
 * MovePrefabsToSide either refills the cards at once or loads the spare and starts a slide. Update
 * runs that slide for moveTime seconds, then rotates the spare into the list. No new move starts
 * while a slide runs.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class SelectLevelPrefabsController : MonoBehaviour {
		[SerializeField] private float minXPosition = -250f;
		[SerializeField] private float maxXPosition = 250f;
		[SerializeField] private float distanceBetweenPrefabs = 250f;
		[SerializeField] private float moveTime = 0.5f;
		[SerializeField] private GameObject[] prefabLevelList = null;
		[SerializeField] private GameObject additionalLevelPrefab = null;
		[SerializeField] private bool useAnimation = false;
		/// <summary>
		/// The start clamp and the left move limit use this window width, and the spare card's +2
		/// offset matches it.
		/// </summary>
		private int activePrefabsCount = 3;
		
		private float leftTime = 0f;
		private float currentStep = 0f;
		private bool isMoveLeft = false;
		private bool isMove = false;
		private bool wasInit = false;
		private int levelsCount =  0;
		private int startPrefabsIndex =  0;
		
		public int StartPrefabIndex
		{
			get{return startPrefabsIndex;}
		}
		
		public void Start()
		{
			if(wasInit)
			{
				return;
			}
			
			startPrefabsIndex = PackConfigManager.Instance.GetLastCompletedFullLevelIndex();

			if (GameManager.Instance.forcedUIStartLevelIndex != -1)
			{
				startPrefabsIndex = GameManager.Instance.forcedUIStartLevelIndex;
			}

			// Clamps the start so a full window fits: with 10 levels and a start of 8, 10 - 1 - 8
			// = 1 is below 3, so the start becomes 7 and the cards show levels 7, 8 and 9.
			if (PackConfigManager.Instance.GetFullLevelList().Count - 1 - startPrefabsIndex < activePrefabsCount)
			{
				startPrefabsIndex = PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount;
			}

			for(int i = 0; i < prefabLevelList.Length; i++)
			{
				LoadLevelInformation(prefabLevelList[i], startPrefabsIndex + i);
			}

			GameManager.Instance.forcedUIStartLevelIndex = -1;
			wasInit = true;
		}
		
		public void MovePrefabsToSide(int nextLevelIndex, bool bMoveToLeft)
		{
			if(isMove)
			{
				return;
			}
			
			if(bMoveToLeft)
			{
				// Moving left shows later levels, so it stops once the last level is already in
				// the last visible card.
				if(startPrefabsIndex >= PackConfigManager.Instance.GetFullLevelList().Count - activePrefabsCount)
				{
					return;
				}
				
				if(!useAnimation)
				{
					for(int i = 0; i < prefabLevelList.Length; i++)
					{
						LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
					}
					
					startPrefabsIndex = nextLevelIndex;
					return;
				}
				
				// The spare becomes the new last card, so it gets the level two after the new
				// first one and waits one spacing to the right.
				LoadLevelInformation(additionalLevelPrefab, nextLevelIndex + 2);
				startPrefabsIndex = nextLevelIndex;
				
				additionalLevelPrefab.transform.localPosition = prefabLevelList[prefabLevelList.Length - 1].transform.localPosition + Vector3.right * distanceBetweenPrefabs;
			}
			
			if(!bMoveToLeft)
			{
				if(startPrefabsIndex == 0)
				{
					return;
				}
				
				if (!useAnimation)
				{
					for(int i = 0; i < prefabLevelList.Length; i++)
					{
						LoadLevelInformation(prefabLevelList[i], nextLevelIndex + i);
						
					}
					startPrefabsIndex = nextLevelIndex;
					return;
				}
				// Here the spare becomes the new first card and waits one spacing to its left.
				LoadLevelInformation(additionalLevelPrefab, nextLevelIndex);
				startPrefabsIndex = nextLevelIndex;
				
				additionalLevelPrefab.transform.localPosition = prefabLevelList[0].transform.localPosition + Vector3.left * distanceBetweenPrefabs;
			}
			
			leftTime = moveTime;
			isMoveLeft = bMoveToLeft;
			isMove = true;
		}
		
		private void LoadLevelInformation(GameObject levelUIObject, int levelIndex)
		{
			levelUIObject.GetComponent<LevelUIClickController>().CurrentLevelIndex = levelIndex;
			
			LevelUIController currentLevelController = levelUIObject.GetComponent<LevelUIController>();
			
			GameLevel lvlGame = PackConfigManager.Instance.GetFullLevelList()[levelIndex];

			// Each LevelState maps to the matching UI state; a state not listed leaves the card's
			// UI state as it was.
			switch (lvlGame.CurrentLevelState)
			{
			case LevelState.Level_Lock:
				currentLevelController.SetLevelState(UILevelState.level_Lock);
				break;
				
			case LevelState.Level_Close:
				currentLevelController.SetLevelState(UILevelState.level_Close);
				break;
				
			case LevelState.Level_Open:
				currentLevelController.SetLevelState(UILevelState.level_Open);
				break;
				
			case LevelState.Level_Complete:
				currentLevelController.SetLevelState(UILevelState.level_Complete);
				break;
			case LevelState.Level_Hidden:
				currentLevelController.SetLevelState(UILevelState.level_Hidden);
				break;
			}
			
			currentLevelController.SetBackgroundImage(lvlGame.LevelSceneName, true);
			currentLevelController.SetLevelCaption(Localization.Get(lvlGame.LevelName));
		}

		private void Update()
		{
			if(isMove == false)
			{
				return;
			}

			// Each frame moves the cards by the frame's share of moveTime times the spacing. With
			// moveTime 0.5, spacing 250 and a 0.02 s frame, that is 10 units, about 250 over the
			// whole slide.
			currentStep = (Time.deltaTime / moveTime) * distanceBetweenPrefabs;
			leftTime -= Time.deltaTime;

			for(int i = 0; i < prefabLevelList.Length; i++)
			{
				if(isMoveLeft)
				{
					prefabLevelList[i].transform.localPosition += Vector3.left * currentStep;
				}
				else
				{
					prefabLevelList[i].transform.localPosition += Vector3.right * currentStep;
				}
			}

			if(isMoveLeft)
			{
				additionalLevelPrefab.transform.localPosition += Vector3.left * currentStep;
			}
			else
			{
				additionalLevelPrefab.transform.localPosition += Vector3.right * currentStep;
			}

			if(leftTime <= 0f)
			{
				isMove = false;
				GameObject outgoingPrefab;

				// After a left slide, the other cards shift down one slot and the spare becomes
				// the last card. The old first card becomes the spare. The right slide mirrors
				// this.
				if(isMoveLeft)
				{
					outgoingPrefab = prefabLevelList[0];

					for(int i = 0; i < prefabLevelList.Length - 1; i++)
					{
						prefabLevelList[i] = prefabLevelList[i+1];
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

				// Snaps the cards to fixed slots, correcting any overshoot from the last frame.
				// They start at minXPosition, step by the spacing, and the last card goes to
				// maxXPosition, which gives -250, 0 and 250 with the defaults.
				Vector3 startPosition = prefabLevelList[0].transform.localPosition;
				startPosition.x = minXPosition;
				
				
				for(int i = 0; i < prefabLevelList.Length - 1; i++)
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
