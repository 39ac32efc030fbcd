/*
 * Sends the hardware back key on Android and Windows players to the level selection scene, playing
 * a tap sound first.
 */
using EscapeEngine;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButtonController : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		// Unity reports the back key on these platforms as Escape, and other platforms ignore it
		// here.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WP8Player)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnBackButtonClick();
			}
		}
	}

	private void OnBackButtonClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		SceneManager.LoadScene("SelectLevelMenu");
	}
}
