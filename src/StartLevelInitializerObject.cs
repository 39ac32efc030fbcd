using UnityEngine;

using EscapeEngine;

/// <summary>
/// Creates the singletons on level load and resets the inventory for the new level.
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
}
