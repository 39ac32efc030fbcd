/*
 * Keeps an ad banner background in step with the game manager's ads flag, subscribing once to its
 * ad-change event and re-applying the banner layout on every enable and every change.
 */
using EscapeEngine;
using UnityEngine;

public class AdPanelController : MonoBehaviour
{
	[SerializeField]
	private UISprite adBanerBG;

	private GameManager manager;

	private bool wasInit;

	private void Start()
	{
		Init();
	}

	private void OnEnable()
	{
		Init();
		UpdateAdState();
	}

	private void OnDestroy()
	{
		// Equals(null) also catches a destroyed Unity object whose reference is not yet null.
		if (manager != null && !manager.Equals(null))
		{
			manager.OnAdChanged -= UpdateAdState;
		}
	}

	private void Init()
	{
		if (!wasInit)
		{
			manager = GameManager.Instance;
			manager.OnAdChanged += UpdateAdState;
			wasInit = true;
		}
	}

	private void UpdateAdState()
	{
		if (manager.bIsAdsEnabled)
		{
			adBanerBG.topAnchor.absolute = 100;
			adBanerBG.enabled = true;
			adBanerBG.UpdateAnchors();
		}
		else
		{
			adBanerBG.topAnchor.absolute = -3;
			adBanerBG.UpdateAnchors();
			adBanerBG.enabled = false;
		}
	}
}
