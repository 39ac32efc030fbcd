/*
 * Drives one start of the game from the host side. It reports whether a saved PackConfig.xml
 * exists, creates the boot initializer and loads StartMenu, attaching a StartMenuController when
 * that scene loads. It then taps Play and prints every pack with its levels, the chosen pack index
 * and the active scene. The sceneLoaded handler has to be subscribed before LoadScene, and the
 * Play tap depends on it having run.
 */
using System;
using System.IO;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of a start: the boot scene's initializer, the start menu's controller when
/// StartMenu loads, a tap on Play, and a report of what the game now holds.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string packConfig = Path.Combine(Application.persistentDataPath, "UserSettings", "PackConfig.xml");
        Console.WriteLine(File.Exists(packConfig)
            ? "Reading the saved copy " + packConfig
            : "First start: the default PackConfig goes to " + packConfig);

        StartMenuController startMenu = null;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "StartMenu")
            {
                startMenu = new GameObject("StartMenu").AddComponent<StartMenuController>();
            }
        };

        new GameObject("Boot").AddComponent<StartGameInitializerObject>();
        SceneManager.LoadScene("StartMenu");
        Host.Frame();
        Host.Frame();

        // startMenu is still null here unless the StartMenu load was handled during the two frames
        // above, and then this call throws a NullReferenceException.
        startMenu.OnPlayButtonClick();
        Host.Frame();

        PackConfigManager packs = PackConfigManager.Instance;
        for (int i = 0; i < packs.GetPacksCount(); i++)
        {
            GamePack pack = packs.GetPackByIndex(i);
            Console.WriteLine("Pack {0} {1}: {2}", i, pack.PackName, pack.IsPackOpen ? "open" : "locked");
            for (int j = 0; j < pack.GetLevelsCount(); j++)
            {
                GameLevel level = pack.GetLevelByIndex(j);
                Console.WriteLine("    {0} ({1}): {2}", level.LevelName, level.LevelSceneName, level.CurrentLevelState);
            }
        }
        Console.WriteLine("Chosen pack: " + packs.ActualPackIndex);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
    }
}
