/*
 * On click, plays the tap sound, hides the game mentor and then deactivates itself.
 */
using EscapeEngine;
using UnityEngine;

public class MentorHiderController : MonoBehaviour
{
	private void OnClick()
	{
		GameManager.Instance.AudioManager.PlaySound("Tap the screen");
		MentorController.HideGameMentor();
		gameObject.SetActive(false);
	}
}
