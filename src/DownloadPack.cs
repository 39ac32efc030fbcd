/*
 * Gives static entry points for loading a content pack from the game, the select menu or the bonus
 * menu. Each one instantiates the DownloadPack prefab from Resources and hands the pack, scene
 * name, done-callback and optional alert controller to the prefab's DownloadPackComponent, which
 * does the loading and reports back through the callback.
 */
using System;
using UnityEngine;
using EscapeEngine;
using EscapeEngine.UILogic;

class DownloadPack
{
	public static void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName, DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
	{
		// The prefab must have DownloadPackComponent on its root object, because GetComponent is
		// called on the instantiated root only; the three methods differ only in which component
		// method they forward to.
		UnityEngine.Object instance = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/DownloadPack", typeof(GameObject)));
		
		DownloadPackComponent downloadPackComponent = (instance as GameObject).GetComponent<DownloadPackComponent>();
		downloadPackComponent.LoadSceneAtPackFromGame(gamePack, sceneName, callback, alertUIController);
	}
	
	public static void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName, DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
	{
		UnityEngine.Object instance = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/DownloadPack", typeof(GameObject)));
		
		DownloadPackComponent downloadPackComponent = (instance as GameObject).GetComponent<DownloadPackComponent>();
		downloadPackComponent.LoadSceneAtPackFromSelectMenu(gamePack, sceneName, callback, alertUIController);
	}
	
	public static void LoadPackFromBonusMenu(GamePack gamePack, DownloadPackComponent.DownloadPackDoneDelegate callback, AlertUIController alertUIController = null)
	{
		UnityEngine.Object instance = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/DownloadPack", typeof(GameObject)));
		
		DownloadPackComponent downloadPackComponent = (instance as GameObject).GetComponent<DownloadPackComponent>();
		downloadPackComponent.LoadPackFromBonusMenu(gamePack, callback, alertUIController);
	}
}
