using UnityEngine;

using EscapeEngine;

/// <summary>
/// Creates the singletons on level load and resets the inventory for the new level; restores the
/// level's saved state once every object is awake, and saves it when the app pauses or quits.
/// </summary>
public class StartLevelInitializerObject : MonoBehaviour
{
    private GameManager _gameManager;
    private PackConfigManager _packConfigManager;
    private LocationManager _locationManager;
	private Inventory _inventory;

    void Awake()
    {
		_packConfigManager = PackConfigManager.Instance;
		_gameManager = GameManager.Instance;
		_locationManager = LocationManager.Instance;
		_inventory = Inventory.Instance;
		
		_inventory.Reinit();
    }

    void Start()
    {
		_gameManager.LevelHelper.TryToRestoreLevelData(_packConfigManager.ActualLevelIndex);
    }

    void OnApplicationPause(bool isPause)
    {
		if (isPause)
		{
			_gameManager.LevelHelper.SaveLevelData();
		}
    }

    void OnApplicationQuit()
    {
		_gameManager.LevelHelper.SaveLevelData();
    }
}
