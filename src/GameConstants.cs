/*
 * Shared string constants: resource paths for prefabs, scene and panel names, bracketed marker
 * values for special transitions, keys for saved object fields, folder and file names, object
 * names and sound names.
 */
using UnityEngine;
public class GameConstants
{
	/// <summary>
	/// These are static readonly rather than const, so their values are read at run time instead of
	/// being compiled into each caller.
	/// </summary>
	public static readonly string RateMePrefabPath = "RateMe/RateMeUI";
	public static readonly string RateMeCloseAction = "CloseAndContinueGame";
	public static readonly string AlertPrefabName = "Alerts/AlertPrefab";
	public static readonly string FacebookSharingPrefabName = "Alerts/FacebookResultPrefab";
	public static readonly string ItemSignPrefabPath = "GamePrefabs/ItemSignPrefab";
	/// <summary>
	/// Prefix for YouTube short links, to be joined with a video id.
	/// </summary>
	public static readonly string kYouTubePrefix = "http://youtu.be/";
	public static readonly string kLevelIconName = "IconLevel";
	/// <summary>
	/// Scene names; being const, they can also serve as switch case labels.
	/// </summary>
	public const string SceneStartMenu = "StartMenu";
	public const string SceneSelectLevel = "SelectLevelMenu";
	public const string SceneBonusMenu = "BonusMenu";
	public const string SceneOptionsMenu = "OptionsMenu";
	public const string SceneGameplayOptionsMenu = "GameplayOptionsMenu";
	public const string SceneHowToPlayMenu = "HowToPlayMenu";
	public const string SceneMoreGamesMenu = "MoreGamesMenu";
	public const string SceneHelpMenu = "HelpMenu";
	public const string SceneRateMenu = "RateMenu";
	public const string SceneWalkthroughsMenu = "WalkthroughsMenu";
	public const string SceneWatchVideoMenu = "WatchVideoMenu";
	public const string SceneItemCollectionStatus = "ItemCollectionStatus";
	public const string SceneSecretRoom = "SecretRoom";
	/// <summary>
	/// Bracketed values, here and in the two flags below, differ in form from the plain scene
	/// names.
	/// </summary>
	public const string SceneExitFlag = "[Exit scene]";
	public const string PanelLockNextLevelMenu = "LockNextLevelMenu";
	public const string PanelWinGameMenu = "WinGameMenu";
	public const string PanelScarabsStatus = "ScarabsStatus";
	public const string SceneNextLevelFlag = "[Next Level]";
	public const string SceneCompleteGameFlag = "[Win all Game]";
	public const string FlagRateMeInScene = "RateMeInScene";
	/// <summary>
	/// Keys for an object's saved fields: id, state, position, rotation, and active and visible
	/// flags.
	/// </summary>
	public const string kId = "ID";
	public const string kState = "State";
	public const string kPosition = "Position";
	public const string kRotation = "Rotation";
	public const string kActive = "Active";
	public const string kVisible = "Visible";
	/// <summary>
	/// Folder names, and the level file name with its .txt extension.
	/// </summary>
	public const string kInventoryFolder = "Inventory";
	public const string kInventoryObjectsFolder = "InventoryObjects";
	public const string kGameplayObjectsFolder = "GameplayObjects";
	public const string kMinigamesFolder = "Minigames";
	public const string kProfileFolder = "Profile";
	public const string kLevelFile = "Level.txt";
	public const string kGameplayObjectName = "Gameplay_Object";
	public const string kInventoryObjectName = "Inventory_Object";
	public const string kNodeObjectName = "Node";
	/// <summary>
	/// Sound names: a background loop and the tap sound effect.
	/// </summary>
	public const string BackgroundSound = "loop1";
	public const string TapSFX = "Tap the screen";
}
