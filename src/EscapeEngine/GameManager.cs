using System;
using System.Collections.Generic;
using EscapeEngine.UILogic;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// Game-wide state and services that live across scene loads: sound, store, ads, the collected
    /// items count, the back targets of the menus and the in-level menu host.
    /// </summary>
    public class GameManager : MonoSingleton
    {
        private static GameManager m_Instance;

        /// <summary>
        /// Created on first access and initialised once; the instance is set before Init, so
        /// helpers built in Init can ask it for the items count.
        /// </summary>
        public static GameManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (GameManager)InitSingleton(typeof(GameManager));
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(GameManager).ToString());
                    }
                    else
                    {
                        m_Instance.Init();
                    }
                }
                return m_Instance;
            }
        }

        public VideoAdHelper videoAdHelper;

        /// <summary>
        /// The scene or panel each menu goes back to; every key is present from the start.
        /// </summary>
        public Dictionary<TransitionMenuType, string> lastTransition;

        /// <summary>
        /// Level index the level select opens at once; -1 means its own choice.
        /// </summary>
        public int forcedUIStartLevelIndex = -1;

        public event Action OnAdChanged;
        public event Action<int> onItemsCountChanged;
        public event Action onItemsCollected;

        private GameTransitionState _transitionState;
        private PurchaseProvider _purchaseProvider;
        private int _collectedItemsCount;

        public AudioManager AudioManager { get; private set; }
        public PurchaseHelper PurchaseHelper { get; private set; }
        public LevelHelper LevelHelper { get; private set; }
        public InGameMenuController GameMenuController { get; set; }
        public int CurrentVideoIndex { get; set; }
        public bool NeedRate { get; set; }
        public bool IsSecretRoom { get; set; }

        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);

            lastTransition = new Dictionary<TransitionMenuType, string>();
            foreach (TransitionMenuType type in Enum.GetValues(typeof(TransitionMenuType)))
            {
                lastTransition[type] = GameConstants.SceneStartMenu;
            }

            _collectedItemsCount = ((UserData)SettingsSystem.UserSettings.Get(typeof(UserData))).CollectedItems;
            AudioManager = gameObject.AddComponent<AudioManager>();
            videoAdHelper = new VideoAdHelper();
            LevelHelper = new LevelHelper();
            PurchaseHelper = new PurchaseHelper();
            _purchaseProvider = new PurchaseProvider();
            _purchaseProvider.Subscribe();
        }

        public void SwitchToGameTransitionState(GameTransitionState state)
        {
            _transitionState = state;
        }

        /// <summary>
        /// Saved in UserPrefs; every change is announced through OnAdChanged.
        /// </summary>
        public bool bIsAdsEnabled
        {
            get { return ((UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs))).IsAdEnable; }
            set
            {
                UserPrefs userPrefs = (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs));
                userPrefs.IsAdEnable = value;
                SettingsSystem.UserSettings.Set(userPrefs);
                if (OnAdChanged != null)
                {
                    OnAdChanged();
                }
            }
        }

        public int MaxItemsCount
        {
            get { return ((ItemSettings)SettingsSystem.UserSettings.Get(typeof(ItemSettings))).ItemsCount; }
        }

        public int MissingItemsCount
        {
            get { return MaxItemsCount - CollectedItemsCount; }
        }

        public bool IsItemCollected
        {
            get { return CollectedItemsCount >= MaxItemsCount; }
        }

        /// <summary>
        /// Saved in UserData; a change raises onItemsCountChanged, and onItemsCollected once every
        /// item is in.
        /// </summary>
        public int CollectedItemsCount
        {
            get { return _collectedItemsCount; }
            set
            {
                _collectedItemsCount = value;
                UserData userData = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));
                userData.CollectedItems = value;
                SettingsSystem.UserSettings.Set(userData);
                if (onItemsCountChanged != null)
                {
                    onItemsCountChanged(value);
                }
                if (IsItemCollected && onItemsCollected != null)
                {
                    onItemsCollected();
                }
            }
        }

        public bool IsProductPurchased(PurchaseIDType type)
        {
            return PurchaseHelper.IsProductPurchased(type);
        }

        /// <summary>
        /// Checks the connection and calls exactly one of the two actions with the answer.
        /// </summary>
        public void IsInternetAvailable(Action onAvailable, Action onNotAvailable)
        {
            Action<bool> handler = null;
            handler = available =>
            {
                InternetReachability.InternetReachabilityChange -= handler;
                Action answer = available ? onAvailable : onNotAvailable;
                if (answer != null)
                {
                    answer();
                }
            };
            InternetReachability.InternetReachabilityChange += handler;
            InternetReachability.Activate();
        }

        /// <summary>
        /// Runs the video ad flow, which always ends in the callback.
        /// </summary>
        public void ShowUnityAds(Action callback)
        {
            VideoAd.ShowAd(callback);
        }

        /// <summary>
        /// Opens the walkthrough video of that index, after an ad when showAd, after an internet
        /// check when checkInternet.
        /// </summary>
        public void PlayVideoWithParameters(int videoIndex, bool showAd, bool checkInternet)
        {
            WalkthroughLinks links = (WalkthroughLinks)SettingsSystem.ApplicationSettings.Get(typeof(WalkthroughLinks));
            Action open = () => Application.OpenURL(GameConstants.kYouTubePrefix + links.Links[videoIndex]);
            Action play = showAd ? () => ShowUnityAds(open) : open;
            if (checkInternet)
            {
                IsInternetAvailable(play, null);
            }
            else
            {
                play();
            }
        }
    }
}
