/*
 * Keeps the game's packs and their levels, loaded from the stored GamePacks settings the first
 * time the lazily created singleton is accessed. It also holds the current pack and level indexes,
 * which stay -1 until they are set. A level can be addressed either by pack and local index, or by
 * a full index into a list of all levels flattened in pack order, and several methods convert
 * between the two. CompleteLevel and UnlockPack change level states and write GamePacks back
 * through SettingsSystem. The object survives scene loads.
 */
using System.Collections.Generic;
using EscapeEngine;

using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;

public class PackConfigManager : MonoSingleton
{
	private static PackConfigManager m_Instance;

    private List<object> configPackList;
    private List<GamePack> packList;
    /// <summary>
    /// Holds all levels of all packs in pack order, then level order, built once in Init; a level's
    /// position here is its full index. With packs of 5 and 8 levels, level 2 of pack 1 has full
    /// index 7.
    /// </summary>
    private List<GameLevel> levelList;

    private GamePacks gamePacks;


    private int actualPack;
    private int actualLevel;

    public static PackConfigManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Init runs only on this first successful creation, so the packs are loaded once.
                m_Instance = (PackConfigManager)InitSingleton(typeof(PackConfigManager));
                if (m_Instance == null)
                {
                    Debug.LogError("Problem during the creation of " + typeof(PackConfigManager).ToString());
                }
                else
                {
                    m_Instance.Init();
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Any negative value is stored as -1, the "none" value that the getters check for; for
    /// example, -5 becomes -1.
    /// </summary>
    public int ActualPackIndex { get { return actualPack; } set { actualPack = value; if (actualPack < 0) { actualPack = -1; } } }
    /// <summary>
    /// Every assignment also saves the value to UserData.SavedLevelIndex. The saved value is taken
    /// before clamping, so -5 is saved as -5 while the field holds -1.
    /// </summary>
    public int ActualLevelIndex { get { return actualLevel; } set { actualLevel = value; UserData userSettings = (UserData)SettingsSystem.UserSettings.Get(typeof(UserData));  userSettings.SavedLevelIndex = value; SettingsSystem.UserSettings.Set(userSettings); if (actualLevel < 0) { actualLevel = -1; } } }

    protected override void Init()
    {
        gamePacks = (GamePacks)SettingsSystem.UserSettings.Get(typeof(GamePacks));
        packList = gamePacks.Packs;
        levelList = new List<GameLevel>();

        for (int i = 0; i < packList.Count; i++)
        {
            for(int j = 0; j < packList[i].GetLevelsCount(); j++)
            {
                levelList.Add(packList[i].GetLevelByIndex(j));
            }
        }

        actualPack = -1;
        actualLevel = -1;

        // Keeps the manager and its indexes alive across SceneManager scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public void SaveInformation()
    {
        SettingsSystem.UserSettings.Set(gamePacks);
    }

    /// <summary>
    /// Marks the current level Complete and opens whatever follows it: either the next level in the
    /// pack, or, when this is the pack's last level and the next pack is open, that pack's first
    /// level. A level that is already Complete or Open is never set back to Open.
    /// </summary>
    public void CompleteLevel()
    {
        if(actualPack < 0 || actualLevel < 0)
        {
            Debug.Log("Error: not correct indexes");
            return;
        }

        if(actualLevel == (packList[actualPack].GetLevelsCount() - 1)) // if last pack's level
        {
            // This is the final pack, or the next pack has no levels, so nothing follows. Only the
            // current level is marked, and GamePacks is saved only if its state changed.
            if(actualPack == (packList.Count - 1) || packList[actualPack+1].GetLevelsCount() == 0) // if last pack or last not null pack
            {
                if(packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState != LevelState.Level_Complete)
                {
                    packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
                    SaveInformation();
                }
            }
            else // if not last pack
            {
                // For example, completing pack 0's last level while pack 1 is open also opens pack
                // 1's first level, unless that level is already Complete or Open.
                if(packList[actualPack + 1].IsPackOpen) //if next pack open
                {
                    packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
                    if (packList[actualPack + 1].GetLevelByIndex(0).CurrentLevelState != LevelState.Level_Complete
                        && packList[actualPack + 1].GetLevelByIndex(0).CurrentLevelState != LevelState.Level_Open)
                    {
                        packList[actualPack + 1].GetLevelByIndex(0).CurrentLevelState = LevelState.Level_Open;
                    }
                    SaveInformation();
                }
                else //if next pack not open
                {
                    // With the next pack locked, its first level stays as it is. UnlockPack later
                    // opens that level if it is still in the default state.
                    if (packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState != LevelState.Level_Complete)
                    {
                        packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
                        SaveInformation();
                    }
                }
            }
        }
        else // if not last level in pack
        {
            // For example, at level 2 of a 5-level pack, level 2 becomes Complete and level 3
            // becomes Open unless it is already Complete or Open. GamePacks is saved in every
            // case.
            packList[actualPack].GetLevelByIndex(actualLevel).CurrentLevelState = LevelState.Level_Complete;
            if (packList[actualPack].GetLevelByIndex(actualLevel + 1).CurrentLevelState != LevelState.Level_Complete
                           && packList[actualPack].GetLevelByIndex(actualLevel + 1).CurrentLevelState != LevelState.Level_Open)
            {
                packList[actualPack].GetLevelByIndex(actualLevel + 1).CurrentLevelState = LevelState.Level_Open;
            }
            SaveInformation();
        }
    }

    public List<GameLevel> GetFullLevelList()
    {
        return levelList;
    }

    public GamePack GetPackByIndex(int index)
    {

        return packList[index];
    }

    public GamePack GetActualPack()
    {
        if(actualPack < 0)
        {
            Debug.Log("Actual pack index < 0");
            return null;
        }

        if(actualPack >= packList.Count)
        {
            Debug.Log("Actual pack index > packs cound");
            return null;
        }

        return packList[actualPack];
    }

    /// <summary>
    /// Walks the packs, subtracting each pack's level count until the index falls inside a pack.
    /// With packs of 5 and 8 levels, full index 7 becomes 2 in pack 1. An index past the last level
    /// returns pack 0. The other full-index converters below use the same walk.
    /// </summary>
    public GamePack GetPackByFullIndex(int fullIndex)
    {
        for (int i = 0; i < packList.Count; i++)
        {
            if (packList[i].GetLevelsCount() <= fullIndex)
            {
                fullIndex -= packList[i].GetLevelsCount();
            }
            else
            {
                return packList[i];
            }
        }

        return packList[0];
    }

    public GameLevel GetActualLevel()
    {
        if(actualPack < 0 || actualLevel < 0)
        {
            Debug.Log("Actual index < 0");
            return null;
        }

        return packList[actualPack].GetLevelByIndex(actualLevel);
    }

    /// <summary>
    /// Takes a full index into the flattened list. It returns null while the current level index is
    /// negative, whatever index is passed.
    /// </summary>
    public GameLevel GetLevelByIndex(int index)
    {
        if (actualLevel < 0)
        {
            Debug.Log("Actual index < 0");
            return null;
        }

        return levelList[index];
    }


    /// <summary>
    /// Returns the highest index in the current pack whose state is Open, or 0 when there is none.
    /// It needs a current pack, because GetActualPack returns null otherwise.
    /// </summary>
    public int GetLastOpenedLevelIndex()
    {
        int res = 0;

        for (int i = 0; i < GetActualPack().GetLevelsCount(); i++)
        {
            if(GetActualPack().GetLevelByIndex(i).CurrentLevelState == LevelState.Level_Open)
            {
                res = i;
            }
        }
        return res;
    }

    /// <summary>
    /// Same scan for Complete; a result of 0 means either that no level is complete or that only
    /// the first one is.
    /// </summary>
    public int GetLastCompletedLevelIndex()
    {
        int res = 0;

        for (int i = 0; i < GetActualPack().GetLevelsCount(); i++)
        {
            if (GetActualPack().GetLevelByIndex(i).CurrentLevelState == LevelState.Level_Complete)
            {
                res = i;
            }
        }
        return res;
    }


    /// <summary>
    /// Scans backward from the end of the flattened list. It returns 0 both when no level is
    /// complete and when only the first level is.
    /// </summary>
    public int GetLastCompletedFullLevelIndex()
    {
        
        for(int i = levelList.Count - 1; i >= 0; i--)
        {
            if(levelList[i].CurrentLevelState == LevelState.Level_Complete)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds the level counts of earlier packs to the local index, without range checks. With a
    /// first pack of 5 levels, pack 1 level 2 gives 5 + 2 = 7.
    /// </summary>
    public int GetFullIndex(int localPackIndex, int localLevelIndex)
    {
        int res = 0;
        for(int i = 0; i < localPackIndex; i++)
        {
            res += packList[i].GetLevelsCount();
        }
        res += localLevelIndex;

        return res;
    }

    /// <summary>
    /// Returns the first level whose scene name matches. An unknown name also yields 0, the same as
    /// the first level's full index.
    /// </summary>
    public int GetFullIndexBySceneName(string LevelName)
    {
        for(int i = 0; i < levelList.Count; i++)
        {
            if (levelList[i].LevelSceneName.Equals(LevelName))
            {
                return i;
            }
        }

        Debug.Log("Level was not found");

        return 0;
        
    }

    /// <summary>
    /// Sets only the local level index and leaves the pack index alone, so it is paired with
    /// SetActualPackByFullIndex. An out-of-range index changes nothing.
    /// </summary>
    public void SetActualIndexByFull(int fullIndex)
    {
        for (int i = 0; i < packList.Count; i++)
        {
            if (packList[i].GetLevelsCount() <= fullIndex)
            {
                fullIndex -= packList[i].GetLevelsCount();
            }
            else
            {
                ActualLevelIndex = fullIndex;
                return;
            }
        }
    }

    public void SetActualPackByFullIndex(int fullIndex)
    {
        for(int i = 0; i < packList.Count; i++)
        {
            if(packList[i].GetLevelsCount() <= fullIndex)
            {
                fullIndex -= packList[i].GetLevelsCount();
            }
            else
            {
                ActualPackIndex = i;
                return;
            }
        }
    }

    /// <summary>
    /// Out-of-range indexes return 0, the same result as pack 0.
    /// </summary>
    public int GetPackIndexByFullIndex(int fullIndex)
    {
        for (int i = 0; i < packList.Count; i++)
        {
            if (packList[i].GetLevelsCount() <= fullIndex)
            {
                fullIndex -= packList[i].GetLevelsCount();
            }
            else
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the index within the level's pack, or 0 when the full index is out of range.
    /// </summary>
    public int GetLevelIndexByFullIndex(int fullIndex)
    {
        for (int i = 0; i < packList.Count; i++)
        {
            if (packList[i].GetLevelsCount() <= fullIndex)
            {
                fullIndex -= packList[i].GetLevelsCount();
            }
            else
            {
                return fullIndex;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns -1 when the pack list was never loaded; callers that compare against the count minus
    /// one must allow for this.
    /// </summary>
    public int GetPacksCount()
    {
        if(packList != null)
        {
            return packList.Count;
        }
        
        Debug.Log("Packs was not loaded");
        return -1;
    }

    public void UnlockPack(PurchaseIDType purchaseType)
    {
        switch(purchaseType)
        {
            // Pack1 to Pack4 unlock packs 1 to 4. Pack 0 has no purchase type here, and any other
            // value does nothing.
            case PurchaseIDType.Pack1: UnlockPack(1); break;
            case PurchaseIDType.Pack2: UnlockPack(2); break;
            case PurchaseIDType.Pack3: UnlockPack(3); break;
            case PurchaseIDType.Pack4: UnlockPack(4); break;
        }
    }

    public void UnlockPack(int packIndex)
    {
        // Runs only for a pack that is not yet open, so repeated unlocks do not save again. The
        // first level moves from the enum's default state to Open, and later levels move to Close.
        // Levels already in another state, such as Complete, keep that state.
        if (packList[packIndex].IsPackOpen != true)
        {
            packList[packIndex].IsPackOpen = true;

            for (int i = 0; i < packList[packIndex].GetLevelsCount(); i++)
            {
                if (i == 0)
                {
                    if (packList[packIndex].GetLevelByIndex(i).CurrentLevelState == default(LevelState))
                    {
                        packList[packIndex].GetLevelByIndex(i).CurrentLevelState = LevelState.Level_Open;
                    }
                }
                else
                {
                    if (packList[packIndex].GetLevelByIndex(i).CurrentLevelState == default(LevelState))
                    {
                        packList[packIndex].GetLevelByIndex(i).CurrentLevelState = LevelState.Level_Close;
                    }
                }
            }

            SaveInformation();
        }
    }
}
