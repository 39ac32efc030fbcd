/*
 * Level selection screen. It starts the level strip controller, enables the left and right arrows
 * from the strip's start index, and sends buttons to other scenes. Where a target scene needs a
 * way back, it stores SelectLevelMenu under a transition key. The secret room button either loads
 * SecretRoom behind a loading alert or opens the item collection status screen.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
    public class SelectLevelMenuController : MonoBehaviour
    {
        public SelectLevelPrefabsController
            levelUIController;

        public GameObject leftButton;

        public GameObject rightButton;

        private void Start()
        {
            // The strip controller's Start is called explicitly before CheckButtons reads
            // StartPrefabIndex.
            levelUIController.Start();
            CheckButtons();
            // Resets the bonus return value to StartMenu on entry. OnBonusMenuClick replaces it
            // with SelectLevelMenu.
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "StartMenu";
        }

        private void CheckButtons()
        {
            // The left arrow is hidden only at index 0.
            if (levelUIController.StartPrefabIndex == 0)
            {
                leftButton.SetActive(false);
            }
            else
            {
                leftButton.SetActive(true);
            }
            // The right arrow hides once the index reaches the full level count minus three. For
            // example, with 10 levels, index 7 hides it and index 6 shows it.
            if (levelUIController.StartPrefabIndex >= PackConfigManager.Instance.GetFullLevelList().Count - 3)
            {
                rightButton.SetActive(false);
            }
            else
            {
                rightButton.SetActive(true);
            }
        }

        private void Update()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    OnBackButtonClick();
                }
            }
        }

        public void OnBackButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            Application.LoadLevel("StartMenu");
        }

        public void OnBonusMenuClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
            Application.LoadLevel("BonusMenu");
        }

        public void OnSecretRoomButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (GameManager.Instance.IsItemCollected)
            {
                // Loads the alert prefab from Resources, adds a LoadingScreenController and puts
                // it in the loading state before the scene load.
                GameObject alert = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
                alert.AddComponent<LoadingScreenController>();
                alert.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_Loading);
                GameManager.Instance.IsSecretRoom = true;
                Application.LoadLevel("SecretRoom");
            }
            else
            {
                // Stores SelectLevelMenu under the secret room key, which
                // SecretRoomMenuController's back action reads.
                GameManager.Instance.lastTransition[TransitionMenuType.transition_SecretRoom] = "SelectLevelMenu";
                Application.LoadLevel("ItemCollectionStatus");
            }
        }

        public void OnMoreGamesButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            GameManager.Instance.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "SelectLevelMenu";
            Application.LoadLevel("MoreGamesMenu");
        }

        public void OnLeftButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (levelUIController != null)
            {
                // Shifts the strip by one index, with the bool giving the direction (true moves
                // right). CheckButtons then updates the arrows for the new index.
                levelUIController.MovePrefabsToSide(levelUIController.StartPrefabIndex - 1, false);
                CheckButtons();
            }
        }

        public void OnRightButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
            if (levelUIController != null)
            {
                levelUIController.MovePrefabsToSide(levelUIController.StartPrefabIndex + 1, true);
                CheckButtons();
            }
        }

        public void OnFacebookButtonClick()
        {
            GameManager.Instance.AudioManager.PlaySound("Tap the screen");
        }
    }
}
