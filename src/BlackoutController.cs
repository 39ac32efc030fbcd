/*
 * Shares one blackout sprite among callers and shows it while any of them still asks for it. The
 * sprite is built lazily from a resource prefab placed under the UI root's first child, and a
 * counter of enable and disable requests decides whether it is visible.
 */
using UnityEngine;

public static class BlackoutController
{
	private static UISprite _blackoutSprite;

	private static int _blackoutCounter;

	private static UISprite BlackoutSprite
	{
		get
		{
			// Also rebuilds the sprite once its object has been destroyed, such as by a scene
			// change.
			if (_blackoutSprite == null || _blackoutSprite.Equals(null))
			{
				GameObject blackoutPanel = (GameObject)Object.Instantiate(Resources.Load("UI/BlackoutPanel", typeof(GameObject)));
				_blackoutSprite = blackoutPanel.GetComponentInChildren<UISprite>();
				GameObject uiRoot = GameObject.Find("UI Root");
				blackoutPanel.transform.parent = uiRoot.transform.GetChild(0);
				_blackoutSprite.transform.localPosition = Vector3.zero;
				blackoutPanel.transform.localPosition = Vector3.zero;
				_blackoutSprite.SetAnchor(uiRoot, 0, 0, 0, 0);
			}
			return _blackoutSprite;
		}
	}

	public static void SetEnableBlackout(bool enabled)
	{
		if (enabled)
		{
			_blackoutCounter++;
		}
		else
		{
			_blackoutCounter--;
		}
		SetActiveBlackoutIfNeed();
	}

	public static void SetEnableBlackout(bool enabled, GameObject parentObject)
	{
		// Moves the sprite's own object under the caller before counting the request.
		if (!BlackoutSprite.gameObject.transform.parent.Equals(parentObject.transform))
		{
			BlackoutSprite.gameObject.transform.parent = parentObject.transform;
		}
		SetEnableBlackout(enabled);
	}

	private static void SetActiveBlackoutIfNeed()
	{
		if (_blackoutCounter > 0)
		{
			BlackoutSprite.enabled = true;
			return;
		}
		// Resetting to zero stops extra disable calls from driving the count negative and
		// swallowing later enables.
		_blackoutCounter = 0;
		BlackoutSprite.enabled = false;
	}
}
