/*
 * Shows one in-game menu panel at a time over a shared background, looked up by name, and hides
 * the current location while a menu is open. Awake builds the name-to-panel map and registers the
 * controller with GameManager, which lets gameplay buttons open menus in this scene. currentMenu
 * records the visible panel so that the next transition or CloseMenu can hide it. The rate window
 * and the scarab panel are also opened and closed through their own methods that do not go through
 * that map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EscapeEngine.UILogic
{
    public class InGameMenuController : MonoBehaviour
    {

        [SerializeField]
        private UIPanel backgroundPanel;
        public UIPanel helpMenuPanel;
        public UIPanel gameplayOptionsMenu;
        public UIPanel bonusMenu;
        public UIPanel howToPlayMenu;
        public UIPanel walkthroughsMenu;
        public UIPanel moreGamesMenu;
        public UIPanel rateMenu;
        [SerializeField]
        private UIPanel blackRateMenu;
        [SerializeField]
        private UIPanel watchMenu;
        [SerializeField]
        private UIPanel lockNextLevelMenu;
        [SerializeField]
        private UIPanel winGameMenu;
        public UIPanel secretRoomMenu;
        public UIPanel scarabsStatus;

        /// <summary>
        /// Maps the names passed to MakeTransition and OpenMenu to their panels. It is filled once
        /// in Awake, and every key is distinct, so Add succeeds.
        /// </summary>
        private Dictionary<string, UIPanel> menuDic;

        /// <summary>
        /// Name of the panel that is shown now. CloseMenu resets it to the options menu, so the
        /// next transition hides a known panel.
        /// </summary>
        private string currentMenu;

        /// <summary>
        /// Stored by OpenRateMeWindow and run by CloseRateMeMenu after the location is shown again.
        /// </summary>
        private System.Action callbackAction;

        private GameManager _gameManager;
        private LocationManager locationManager;

        void Awake()
        {
            menuDic = new Dictionary<string, UIPanel>();
            menuDic.Add("HelpMenu", helpMenuPanel);
            menuDic.Add("GameplayOptionsMenu", gameplayOptionsMenu);
            menuDic.Add("BonusMenu", bonusMenu);
            menuDic.Add("HowToPlayMenu", howToPlayMenu);
            menuDic.Add("WalkthroughsMenu", walkthroughsMenu);
            menuDic.Add("MoreGamesMenu", moreGamesMenu);
            menuDic.Add("RateMenu", rateMenu);
            menuDic.Add("WatchVideoMenu", watchMenu);
            menuDic.Add("LockNextLevelMenu", lockNextLevelMenu);
            menuDic.Add("WinGameMenu", winGameMenu);
            menuDic.Add("ItemCollectionStatus", secretRoomMenu);
            menuDic.Add("ScarabsStatus", scarabsStatus);
            currentMenu = "GameplayOptionsMenu";

            // While this is registered, UIGamePlayPanelController opens menus here instead of
            // loading a separate scene. OnDestroy removes the registration.
            _gameManager = GameManager.Instance;
            _gameManager.GameMenuController = this;
            locationManager = LocationManager.Instance;
        }

        void OnDestroy()
        {
            // The Equals(null) test also skips a manager that reports itself equal to null, as a
            // destroyed Unity object does.
            if ((_gameManager != null) && (_gameManager.Equals(null)==false))
            {
                _gameManager.GameMenuController = null;
            }
            if ((locationManager!=null)&&(locationManager.Equals(null)==false))
            {
                locationManager = null;
            }
            menuDic.Clear();
        }

        /// <summary>
        /// Hides the panel recorded in currentMenu before showing the requested one, so only one
        /// menu panel is visible at a time.
        /// </summary>
        public void MakeTransition(string newPanelMenu)
        {
            Debug.Log("MakeTransition [" + newPanelMenu + "]");
            NGUITools.SetActive(menuDic[currentMenu].gameObject, false);
            if (menuDic.ContainsKey(newPanelMenu) == true)
            {
                currentMenu = newPanelMenu;
            }
            NGUITools.SetActive(menuDic[newPanelMenu].gameObject, true);
            // Turns the background back on when it is off; OpenMenu with false for
            // showStandardBackground hides it again afterwards.
            if (backgroundPanel.gameObject.activeSelf == false)
            {
                NGUITools.SetActive(backgroundPanel.gameObject, true);
            }
        }

        /// <summary>
        /// Hides the location and turns the background on before the transition, so the background
        /// is always shown with this overload.
        /// </summary>
        public void OpenMenu(string startPanelMenu)
        {
            locationManager.currentLocation.gameObject.SetActive(false);
            NGUITools.SetActive(backgroundPanel.gameObject, true);
            this.MakeTransition(startPanelMenu);
        }

        public void OpenMenu(string startPanelMenu, bool showStandardBackground)
        {
            locationManager.currentLocation.gameObject.SetActive(false);
            this.MakeTransition(startPanelMenu);
            NGUITools.SetActive(backgroundPanel.gameObject, showStandardBackground);
        }

        /// <summary>
        /// Undoes OpenMenu: it hides the panel and the background, resets currentMenu to the
        /// options menu and shows the location again.
        /// </summary>
        public void CloseMenu()
        {
            NGUITools.SetActive(menuDic[currentMenu].gameObject, false);
            NGUITools.SetActive(backgroundPanel.gameObject, false);
            currentMenu = "GameplayOptionsMenu";
            locationManager.currentLocation.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the rate window outside the menu map, so currentMenu is left unchanged and
        /// CloseMenu does not hide it. CloseRateMeMenu is the matching call.
        /// </summary>
        public void OpenRateMeWindow(System.Action rateMeCallbackAction)
        {
            this.locationManager.currentLocation.gameObject.SetActive(false);
            NGUITools.SetActive(backgroundPanel.gameObject, true);
            NGUITools.SetActive(blackRateMenu.gameObject, true);
            callbackAction = rateMeCallbackAction;
        }

        public void CloseRateMeMenu()
        {
            NGUITools.SetActive(backgroundPanel.gameObject, false);
            NGUITools.SetActive(blackRateMenu.gameObject, false);
            locationManager.currentLocation.gameObject.SetActive(true);
            if (callbackAction != null)
            {
                callbackAction();
            }
        }

        /// <summary>
        /// Hides the scarab status panel and the background and shows the location again, but
        /// leaves currentMenu unchanged.
        /// </summary>
        public void CloseItemsMenu()
        {
            NGUITools.SetActive(scarabsStatus.gameObject, false);
            NGUITools.SetActive(backgroundPanel.gameObject, false);
            locationManager.currentLocation.gameObject.SetActive(true);
        }

    }
}
