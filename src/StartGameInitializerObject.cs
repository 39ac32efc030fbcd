/*
 * Forces creation of the pack configuration and game manager singletons when its object wakes,
 * then initializes video ads.
 */
using UnityEngine;

using EscapeEngine;
using UnityEngine.Advertisements;

public class StartGameInitializerObject : MonoBehaviour
{
    private GameManager _gameManager;
    private PackConfigManager _packConfigManager;
    
    void Awake()
    {
		_packConfigManager = PackConfigManager.Instance;
		_gameManager = GameManager.Instance;

        _gameManager.videoAdHelper.InitVideoAd();
    }
}
