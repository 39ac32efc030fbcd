/*
 * On each enable, parents the loading screen to a camera found in the scene and places it 50 units
 * above it at unit scale.
 */
using UnityEngine;

namespace EscapeEngine.UILogic
{
	public class LoadingScreenController : MonoBehaviour
	{
		private void OnEnable()
		{
			transform.parent = Object.FindObjectOfType<Camera>().transform;
			transform.localPosition = Vector3.zero + Vector3.up * 50f;
			transform.localScale = Vector3.one;
		}
	}
}
