/*
 * Ends the current level and loads the next scene, or shows a win, locked-pack or start-menu
 * outcome. Invoke first marks the level won, then either opens the rate window with
 * BaseLevelLoading as its callback or calls BaseLevelLoading at once. BaseLevelLoading creates a
 * loading screen and chooses among a complete-game flag, a next-level flag and a named scene,
 * handing control to one of three handlers. The handlers rely on the loadScreenPrefab field that
 * BaseLevelLoading sets, so they must not run before it.
 */
using UnityEngine;
using EscapeEngine.UILogic;
using System;

namespace EscapeEngine
{
    [Serializable]
    public class LoadLevelAction : GameplayAction
    {
        [SerializeField]
        public string LevelName;

        /// <summary>
        /// Loading screen instance shared between BaseLevelLoading and the handlers that hide it.
        /// </summary>
        private GameObject loadScreenPrefab;

        public override bool Invoke()
        {
            GameManager.Instance.LevelHelper.WinLevel();
            
            // The rate window only opens when rating is needed and a menu controller exists;
            // otherwise loading starts right away.
            if(GameManager.Instance.NeedRate && GameManager.Instance.GameMenuController != null)
            {
                // Secret rooms do not update the last rated level index.
                if (!GameManager.Instance.IsSecretRoom && GameManager.Instance.NeedRate)
                    UIGamePlayPanelControllerWithRate.LastRatedLevel = PackConfigManager.Instance.ActualLevelIndex;
                GameManager.Instance.lastTransition[TransitionMenuType.transition_Rate] = GameConstants.FlagRateMeInScene;
                GameManager.Instance.GameMenuController.OpenRateMeWindow(BaseLevelLoading);
            }
            else
            {
                BaseLevelLoading();
            }
            return true;
        }

        void BaseLevelLoading()
        {
            // The alert prefab is loaded from Resources, instantiated and set to its loading state
            // before any branch runs, so every handler has a screen to hide.
            loadScreenPrefab = Instantiate(Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
            loadScreenPrefab.AddComponent<LoadingScreenController>();
            loadScreenPrefab.GetComponent<AlertUIController>()
                            .SetAlertState(UIMiniMenuState.state_Loading);

            if (LevelName.Equals(GameConstants.SceneCompleteGameFlag))
                WinGameHandler();
            else
            if (LevelName.Equals(GameConstants.SceneNextLevelFlag))
            {
                // Loading the next level is delegated to the level helper, which receives the
                // three handlers and the loading screen.
                GameManager.Instance.LevelHelper.LoadNextLevel(WinGameHandler, LockPackHandler, FailHandler, loadScreenPrefab);
            }
            else
            {
                // A named scene is resolved to its full index, then to its pack; for example, full
                // index 7 gives a pack index and a level index within that pack.
                int packLevelCounter = PackConfigManager.Instance.GetFullIndexBySceneName(LevelName);
                int packIndex = PackConfigManager.Instance.GetPackIndexByFullIndex(packLevelCounter);
                // A closed pack sends the player to the locked-pack menu without checking the
                // level itself.
                if (!PackConfigManager.Instance.GetPackByIndex(packIndex).IsPackOpen)
                    LockPackHandler();
                else
                {
                    var obtainedLvl = PackConfigManager.Instance.GetPackByIndex(packIndex)
                                                  .GetLevelByIndex(PackConfigManager.Instance.GetLevelIndexByFullIndex(packLevelCounter));
                    // Only levels already complete or open can load; any other state falls back to
                    // the start menu.
                    if (obtainedLvl.CurrentLevelState == LevelState.Level_Complete || obtainedLvl.CurrentLevelState == LevelState.Level_Open)
                    {
                        // The actual pack and level index are set before the scene loads.
                        PackConfigManager.Instance.SetActualPackByFullIndex(packLevelCounter);
                        PackConfigManager.Instance.SetActualIndexByFull(packLevelCounter);
                        loadScreenPrefab.SetActive(true);
                        Application.LoadLevel(LevelName);
                    }
                    else
                    {
                        FailHandler();
                    }
                }
            }
        }

        /// <summary>
        /// Hides the loading screen and returns to the start menu.
        /// </summary>
        void FailHandler()
        {
            loadScreenPrefab.SetActive(false);
            Application.LoadLevel("StartMenu");
        }

        /// <summary>
        /// Opens the win-game menu or, without a menu controller, loads the start menu; it
        /// null-checks the loading screen before hiding it.
        /// </summary>
        void WinGameHandler()
        {
            if (loadScreenPrefab != null)
                loadScreenPrefab.SetActive(false);
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.OpenMenu("WinGameMenu", false);
            }
            else
                Application.LoadLevel("StartMenu");

        }

        /// <summary>
        /// Opens the locked-next-level menu when a menu controller exists, otherwise the start
        /// menu.
        /// </summary>
        void LockPackHandler()
        {
            loadScreenPrefab.SetActive(false);
            if (GameManager.Instance.GameMenuController != null)
            {
                GameManager.Instance.GameMenuController.OpenMenu("LockNextLevelMenu", false);
            }
            else
                Application.LoadLevel("StartMenu");
        }
    }
}
