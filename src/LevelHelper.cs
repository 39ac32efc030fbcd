/*
 * Runs the level flow on top of PackConfigManager's current pack and level indexes: starting a
 * level, moving on after a win to the next level or the next pack, and recording wins. Moving on
 * is gated by level state and pack lock. Past the first few levels it also runs behind
 * GameManager.ShowUnityAds. Per-level progress for minigames, gameplay objects and inventory is
 * saved, restored and cleared through a LevelSettingsHandler created with the helper.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using EscapeEngine;
using EscapeEngine.UILogic;

public class LevelHelper
{
    /// <summary>
    /// Set together with _alertUIController just before a hosted pack download;
    /// LoadSceneAtPackFromGame reads them from these fields.
    /// </summary>
    private GameLevel _nextLevel;
    private GamePack _nextPack;

    private AlertUIController _alertUIController;

    private LevelSettingsHandler _levelSettingsHandler;

    #region Lifecycle

    public LevelHelper()
    {
        _levelSettingsHandler = new LevelSettingsHandler();
    }

    #endregion

    public void StartLevel()
    {
        StartLevel(PackConfigManager.Instance.ActualLevelIndex);
    }

    /// <summary>
    /// Any handler may be null and is then skipped. loadLevelPrefab is shown before a scene load
    /// and hidden when the flow ends on a win or a locked pack.
    /// </summary>
    public void LoadNextLevel(Action winGameHandler, Action lockPackHandler, Action failHandler, GameObject loadLevelPrefab)
    {
		// Captured once, so the deferred callback works from the index at call time even if the ad
		// runs first.
		int currentLevelIndex = PackConfigManager.Instance.ActualLevelIndex;
		
        Action showAdCallback = null;
        if(PackConfigManager.Instance.GetActualPack() != null &&
           currentLevelIndex < PackConfigManager.Instance.GetActualPack().GetLevelsCount() - 1) // if not last level in pack
        {
            // This is the level after the current one. The callback loads it only if it is already
            // Complete or Open; otherwise it calls failHandler.
            GameLevel currentLevel = PackConfigManager.Instance.GetActualPack().GetLevelByIndex(currentLevelIndex + 1);
			
            showAdCallback = () =>
            {
                if (currentLevel.CurrentLevelState == LevelState.Level_Complete ||
                    currentLevel.CurrentLevelState == LevelState.Level_Open)
                {
                    PackConfigManager.Instance.ActualLevelIndex = currentLevelIndex + 1;

                    loadLevelPrefab.SetActive(true);
                    SceneManager.LoadScene(currentLevel.LevelSceneName);
                }
                else
                {
                    if(failHandler != null)
                    {
                        failHandler();
                    }
                }
            };
        }
        else // if last level in pack
        {
            // The final level of the final pack ends the game with no ad and no scene load.
            if(PackConfigManager.Instance.ActualPackIndex == PackConfigManager.Instance.GetPacksCount() - 1) // last level in last pack
            {
                if(winGameHandler != null)
                {
                    winGameHandler();
                }
                loadLevelPrefab.SetActive(false);
                return;
            }

            // A locked next pack stops the flow here, also without an ad.
            if(!PackConfigManager.Instance.GetPackByIndex(PackConfigManager.Instance.ActualPackIndex + 1).IsPackOpen)
            {
                if(lockPackHandler != null)
                {
                    lockPackHandler();
                }
                loadLevelPrefab.SetActive(false);
                return;
            }

            showAdCallback = () =>
            {
                // Looked up again when the callback runs, using the pack index at that moment.
                GameLevel nextLevel = PackConfigManager.Instance.GetPackByIndex(PackConfigManager.Instance.ActualPackIndex + 1).GetLevelByIndex(0);
                if (nextLevel.CurrentLevelState == LevelState.Level_Complete ||
                   nextLevel.CurrentLevelState == LevelState.Level_Open)
                {
                    _nextPack = PackConfigManager.Instance.GetPackByIndex(PackConfigManager.Instance.ActualPackIndex + 1);
                    _nextLevel = nextLevel;
                    _alertUIController = loadLevelPrefab.GetComponent<AlertUIController>();
                    if (_nextPack.IsHostedContent)
                    {
                        // The download moves the pack and level indexes and loads the scene; a
                        // missing bundle turns the loading alert into the download error.
                        LoadSceneAtPackFromGame();
                        return;
                    }
                    // The level index is set before the pack index. Each ActualLevelIndex
                    // assignment also stores the index in UserData.
                    PackConfigManager.Instance.ActualLevelIndex = 0;
                    PackConfigManager.Instance.ActualPackIndex = PackConfigManager.Instance.ActualPackIndex + 1;
                    loadLevelPrefab.SetActive(true);
					SceneManager.LoadScene(nextLevel.LevelSceneName);
                }
                else
                {
                    if(failHandler != null)
                    {
                        failHandler();
                    }
                }
            };
		}
        
        Debug.Log("currentLevelIndex  " + currentLevelIndex + "\nActualPackIndex " + PackConfigManager.Instance.ActualPackIndex);
		// Ads are skipped only for level indexes 0 to 3 of pack 0. At index 3 in pack 0 the
		// callback runs at once; at index 4, or in any later pack, it goes to ShowUnityAds
		// instead.
		if (currentLevelIndex >= 4 || PackConfigManager.Instance.ActualPackIndex > 0)
        {
			GameManager.Instance.ShowUnityAds(showAdCallback);
		}
        else
        {
			showAdCallback();
		}
    }

    
    #region Miscellaneous

    private void LoadSceneAtPackFromGame()
    {
        // Needs _nextPack, _nextLevel and _alertUIController set first, which the cross-pack
        // callback does. The third argument is passed as null.
        DownloadPack.LoadSceneAtPackFromGame(_nextPack, _nextLevel.LevelSceneName, null, _alertUIController);
    }

    private void ApplicationLoadLevel()
    {
        Application.LoadLevel(_nextLevel.LevelSceneName);
    }

    public void StartLevel(int index)
    {
        // Assigning the index also saves it to UserData through the setter.
        PackConfigManager.Instance.ActualLevelIndex = index;
        Debug.Log("start level with level index = " + index);
        GameManager.Instance.SwitchToGameTransitionState(GameTransitionState.OnLevel);
        // Requires ActualPackIndex to be set. GetActualLevel returns null while either index is
        // negative, and LevelSceneName would then be read from null.
        Application.LoadLevel(PackConfigManager.Instance.GetActualLevel().LevelSceneName);
    }

    public void WinLevel()
    {
        WinLevel(PackConfigManager.Instance.ActualLevelIndex);
    }

    /// <summary>
    /// The index only decides whether the level's saved data is removed, which is checked before
    /// CompleteLevel opens the next level; CompleteLevel works on the current pack and level. The
    /// secret room keeps the pack and level it was entered from, and finishing it changes neither.
    /// </summary>
    public void WinLevel(int index)
    {
        if (GameManager.Instance.IsSecretRoom)
        {
            return;
        }
        if (CanHandleLevelData(index))
        {
            RemoveLevelData();
        }
        PackConfigManager.Instance.CompleteLevel();
    }

    public void LoadUserData()
    {
        // Restores the level index and the collected item count, but not the pack index. The index
        // setter writes the index back to UserData.
        UserData userSettings = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));

        int currentLevelIndex = userSettings.SavedLevelIndex;
        PackConfigManager.Instance.ActualLevelIndex = currentLevelIndex;
        GameManager.Instance.CollectedItemsCount = userSettings.CollectedItems;
    }

    public void SaveUserData()
    {
        UserData userSettings = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));

        // Only SavedLevelIndex is changed; CollectedItems keeps its stored value.
        userSettings.SavedLevelIndex = PackConfigManager.Instance.ActualLevelIndex;
        
        SettingsSystem.UserSettings.Set(userSettings);
    }

    /// <summary>
    /// Saved data belongs to the last opened level of the current pack; with no pack selected or in
    /// the secret room there is none.
    /// </summary>
    private bool CanHandleLevelData(int index)
    {
        return !GameManager.Instance.IsSecretRoom && PackConfigManager.Instance.GetActualPack() != null && _levelSettingsHandler.CanHandleLevelDataForLevel(index);
    }

    /// <summary>
    /// Restores only a save made in this same pack and level.
    /// </summary>
    public void TryToRestoreLevelData(int index)
    {
        if (CanHandleLevelData(index) && _levelSettingsHandler.IsDataOfLevel(PackConfigManager.Instance.ActualPackIndex, index))
        {
            RestoreLevelData();
        }
    }

    /// <summary>
    /// Runs without the pack, level and secret room checks that TryToRestoreLevelData makes. It
    /// loads minigames first, then gameplay objects, then inventory.
    /// </summary>
    public void RestoreLevelData()
    {
        _levelSettingsHandler.LoadMinigamesData();
        _levelSettingsHandler.LoadGameplayObjectData();
        _levelSettingsHandler.LoadInventoryData();
        Debug.Log("restore");
    }



    /// <summary>
    /// The previous save is removed first, so objects removed since then have no file and are
    /// removed again on restore.
    /// </summary>
    public void SaveLevelData()
    {
        if (CanHandleLevelData(PackConfigManager.Instance.ActualLevelIndex))
        {
            RemoveLevelData();
            _levelSettingsHandler.SaveMinigameData();
            _levelSettingsHandler.SaveGameplayObjectsData();
            _levelSettingsHandler.SaveInventoryData();
            // Recorded last, after the files are written, so that IsDataOfLevel can match this
            // pack and level on the next restore.
            _levelSettingsHandler.RecordLevelOfData(PackConfigManager.Instance.ActualPackIndex, PackConfigManager.Instance.ActualLevelIndex);
        }
    }

    public void RemoveLevelData()
    {
        // Clears every file in the four folders, whichever level wrote them. SaveLevelData relies
        // on this to start from an empty save.
        _levelSettingsHandler.RemoveFilesOfContainingFolder(GameConstants.kMinigamesFolder);
        _levelSettingsHandler.RemoveFilesOfContainingFolder(GameConstants.kGameplayObjectsFolder);
        _levelSettingsHandler.RemoveFilesOfContainingFolder(GameConstants.kInventoryFolder);
        _levelSettingsHandler.RemoveFilesOfContainingFolder(GameConstants.kInventoryObjectsFolder);
    }

    #endregion
}
