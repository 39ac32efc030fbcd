/*
 * On wake, makes the panel on the same object refresh, re-anchor and then refresh again.
 */
using UnityEngine;

public class AnchorsUpdater : MonoBehaviour
{
	private void Awake()
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null && !panel.Equals(null))
		{
			panel.Update();
			panel.UpdateAnchors();
			panel.Update();
		}
	}
}
