/*
 * Loads a content pack's asset bundle from the Packs folder under the persistent data path and
 * then, depending on where the request came from, loads a scene or just reports back. Each public
 * entry point stores the callback, alert controller and source, then starts the loadPack
 * coroutine. While the request runs, Update shows a percentage; on completion the coroutine either
 * raises the download-error alert or loads the bundle's assets, then calls back and changes scene.
 * A static set of pack names shared by every instance makes sure a pack's assets are loaded at
 * most once per session.
 */
using System.Collections; // required for Coroutines
using System.Collections.Generic;
using UnityEngine;
using EscapeEngine;
using EscapeEngine.UILogic;

class DownloadPackComponent : MonoBehaviour
{
	public enum LoadSceneAtPackFrom
	{
		Game,
		SelectMenu,
		BonusMenu
	}

	/// <summary>
	/// Static, so it outlives each prefab instance and scene change; a pack named here counts as
	/// already available even if a later read of its file fails.
	/// </summary>
	private static HashSet<string> _loadedGamePack = new HashSet<string>();
	private WWW _download;
	[SerializeField]
	private GameObject _uiContainer;
	[SerializeField]
	private UILabel _caption;
	[SerializeField]
	private UILabel _packCaption;
	[SerializeField]
	private UILabel _text;
	private LoadSceneAtPackFrom _loadSceneAtPackFrom;
	public delegate void DownloadPackDoneDelegate(DownloadPackComponent sender, string packName, LoadSceneAtPackFrom source, string error );
	private DownloadPackDoneDelegate _downloadPackDone;
	private AlertUIController _alertUIController;
	
	public void LoadSceneAtPackFromGame(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
	{
		_alertUIController = alertUIController;
		_downloadPackDone = callback;
		_loadSceneAtPackFrom = LoadSceneAtPackFrom.Game;
		StartCoroutine(loadPack(gamePack.PackName, sceneName));
	}
	
	public void LoadSceneAtPackFromSelectMenu(GamePack gamePack, string sceneName, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
	{
		_alertUIController = alertUIController;
		_downloadPackDone = callback;
		_loadSceneAtPackFrom = LoadSceneAtPackFrom.SelectMenu;
		StartCoroutine(loadPack(gamePack.PackName, sceneName));
	}
	
	public void LoadPackFromBonusMenu(EscapeEngine.GamePack gamePack, DownloadPackDoneDelegate callback, AlertUIController alertUIController)
	{
		_alertUIController = alertUIController;
		_downloadPackDone = callback;
		_loadSceneAtPackFrom = LoadSceneAtPackFrom.BonusMenu;
		StartCoroutine(loadPack(gamePack.PackName, null));
	}
	
	private IEnumerator loadPack(string pack, string sceneName)
	{
		_packCaption.text = Localization.Get(pack);
		_caption.text = Localization.Get("download");
		
		AppSettings appSettings = SettingsSystem.ApplicationSettings.Get(typeof(AppSettings)) as AppSettings;
		
		string link = string.Format("file://{0}/Packs/{1}.unity3d", Application.persistentDataPath, pack);
		_download = new WWW( link );
		yield return _download;
		
		// The error alert is raised only when the pack was never loaded before; an already loaded
		// pack goes on to the success path despite a failed read.
		if (_download.error != null && !_loadedGamePack.Contains(pack))
		{
			_uiContainer.SetActive(false);
			
			if(_alertUIController == null)
			{
				// With no alert controller passed in, a fresh alert prefab is created and its
				// panel depth raised by one so it draws above panels at its original depth.
				GameObject alert = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(GameConstants.AlertPrefabName, typeof(GameObject))) as GameObject;
				alert.AddComponent<LoadingScreenController>();
				alert.GetComponent<AlertUIController>().SetAlertState(UIMiniMenuState.state_DownloadPackError);
                alert.GetComponent<UIPanel>().depth += 1;
			}
			else
			{
				_alertUIController.SetAlertState(UIMiniMenuState.state_DownloadPackError);
			}
			
			Debug.LogError(_download.error);
			
			// The error text is passed to the callback before the request is disposed, since it is
			// read from the WWW object.
			if (_downloadPackDone != null)
				_downloadPackDone(this, pack, _loadSceneAtPackFrom, _download.error);
			
			_download.Dispose();
			_download = null;
			yield break;
		}
		_uiContainer.SetActive(false);
		
		// Loading the bundle's assets happens only on a pack's first successful load; the name is
		// recorded afterwards so a failure in LoadAllAssets leaves it unrecorded.
		if(!_loadedGamePack.Contains(pack))
		{
			_download.assetBundle.LoadAllAssets();
			
			_loadedGamePack.Add(pack);
		}
		_download.Dispose();
		_download = null;
		
		switch (_loadSceneAtPackFrom)
		{
		case LoadSceneAtPackFrom.SelectMenu:
			loadSceneAtPackFromSelectMenu(pack, sceneName);
			break;
		case LoadSceneAtPackFrom.Game:
			loadSceneAtPackFromGameMenu(pack, sceneName);
			break;
		case LoadSceneAtPackFrom.BonusMenu:
			// The bonus menu gets only the callback; no scene is loaded because its entry point
			// passes a null scene name.
			if (_downloadPackDone != null)
				_downloadPackDone(this, pack, _loadSceneAtPackFrom, null);
			break;
		}
		
		
		
	}
	
	private void loadSceneAtPackFromGameMenu(string pack, string sceneName)
	{
		PackConfigManager packConfigManager = PackConfigManager.Instance;
		// Moving on from the game resets to the first level and advances the pack index by one,
		// for example pack 2 level 5 becomes pack 3 level 0.
		packConfigManager.ActualLevelIndex = 0;
		packConfigManager.ActualPackIndex = packConfigManager.ActualPackIndex + 1;
		
		// The callback runs before the scene load is requested, so the caller still sees this
		// component's scene.
		if (_downloadPackDone != null)
			_downloadPackDone(this, pack, _loadSceneAtPackFrom, null);
		
		Application.LoadLevel(sceneName);
	}

	private void loadSceneAtPackFromSelectMenu(string pack, string sceneName)
	{
		if (_downloadPackDone != null)
			_downloadPackDone(this, pack, _loadSceneAtPackFrom, null);
		
		Application.LoadLevel(sceneName);
	}
	
	private void Update()
	{
		if (_download != null)
		{
			if (!_download.isDone)
			{
				// The progress UI is shown only once progress is strictly between 0 and 1, so an
				// instant local read never flashes it; loadPack hides it again when done.
				if (!_uiContainer.activeSelf && _download.progress > 0f && _download.progress != 1f)
				{
					_uiContainer.SetActive(true);
				}
				
				// Progress is rounded up, so 0.423 shows as 43%.
				_text.text = Mathf.CeilToInt(_download.progress * 100f).ToString() + "%";
			}
		}
	}
}
