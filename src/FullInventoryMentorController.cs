/*
 * Hides its own object when clicked, dismissing the full-inventory hint.
 */
using UnityEngine;

public class FullInventoryMentorController : MonoBehaviour
{
	private void OnClick()
	{
		gameObject.SetActive(false);
	}
}
