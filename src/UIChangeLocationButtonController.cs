/*
 * Runs a left or right navigation button between game locations. It listens to the location
 * manager's switch event and shows or hides itself from the new location's transition controller.
 * It also listens to the game manager's ad-change event to reset its vertical anchors. A click
 * pushes the location set for this side, or pops the current location when none applies.
 */
using EscapeEngine;
using UnityEngine;

public class UIChangeLocationButtonController : MonoBehaviour
{
	public enum ChangeLocationButtonType
	{
		LeftButton,
		RightButton
	}

	public ChangeLocationButtonType buttonType;

	private LocationManager _locationManager;

	private GameManager manager;

	private bool wasInit;

	/// <summary>
	/// Subscribing in Awake, before Start, lets switches raised before the first frame still reach
	/// this button.
	/// </summary>
	public void Awake()
	{
		_locationManager = LocationManager.Instance;
		_locationManager.OnSwitchLocationEvent += HandleOnSwitchLocationEvent;
	}

	private void Start()
	{
		Init();
		// Start sets the state for the root location once, and later changes arrive through the
		// switch event.
		CheckLocationButtonState(_locationManager.rootLocation);
	}

	private void OnEnable()
	{
		Init();
		CheckAdDY();
	}

	public void OnDestroy()
	{
		if (_locationManager != null)
		{
			_locationManager.OnSwitchLocationEvent -= HandleOnSwitchLocationEvent;
		}
		if (manager != null && !manager.Equals(null))
		{
			manager.OnAdChanged -= CheckAdDY;
		}
	}

	public void OnClick()
	{
		Debug.Log("OnClick");
		// With no current location, or when this side has no used transition with a target, the
		// click falls through to PopLocation.
		if (_locationManager.currentLocation != null)
		{
			LocationTransitionController transitionController = _locationManager.currentLocation.gameObject.GetComponent<LocationTransitionController>();
			if (transitionController != null && buttonType == ChangeLocationButtonType.LeftButton && transitionController.IsLeftButtonUsed() && transitionController.GetLeftButtonTransition() != null)
			{
				GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				_locationManager.PushLocation(transitionController.GetLeftButtonTransition().GetComponent<GameLocation>(), true, false);
				return;
			}
			if (transitionController != null && buttonType == ChangeLocationButtonType.RightButton && transitionController.IsRightButtonUsed() && transitionController.GetRightButtonTransition() != null)
			{
				GameManager.Instance.AudioManager.PlaySound("Tap the screen");
				_locationManager.PushLocation(transitionController.GetRightButtonTransition().GetComponent<GameLocation>(), true, false);
				return;
			}
		}
		_locationManager.PopLocation();
	}

	private void HandleOnSwitchLocationEvent(Location location)
	{
		// For locations without a transition controller, the right button hides. The left button
		// stays visible except on the root location.
		if (location.gameObject.GetComponent<LocationTransitionController>() != null)
		{
			CheckLocationButtonState(location);
			return;
		}
		if (buttonType == ChangeLocationButtonType.RightButton)
		{
			gameObject.SetActive(false);
			return;
		}
		if (location.IsRoot)
		{
			gameObject.SetActive(false);
			return;
		}
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	private void CheckLocationButtonState(Location location)
	{
		// A null location is ignored. Otherwise each side shows only when the transition
		// controller marks it as used, and both hide without a controller.
		if (location == null)
		{
			return;
		}
		LocationTransitionController transitionController = location.gameObject.GetComponent<LocationTransitionController>();
		if (transitionController != null)
		{
			if (buttonType == ChangeLocationButtonType.LeftButton)
			{
				if (transitionController.IsLeftButtonUsed())
				{
					gameObject.SetActive(true);
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
			if (buttonType == ChangeLocationButtonType.RightButton)
			{
				if (transitionController.IsRightButtonUsed())
				{
					gameObject.SetActive(true);
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private void Init()
	{
		// The guard keeps the repeated Start and OnEnable calls from subscribing more than once.
		if (!wasInit)
		{
			manager = GameManager.Instance;
			manager.OnAdChanged += CheckAdDY;
			wasInit = true;
		}
	}

	private void CheckAdDY()
	{
		// Both branches set the same anchors: bottom 10 and top 10 plus the child sprite's height,
		// so a 60-pixel sprite gives a top of 70. With ads off this happens only while the object
		// is active.
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		UISprite childSprite = widget.gameObject.GetComponentInChildren<UISprite>();
		if (GameManager.Instance.bIsAdsEnabled)
		{
			widget.bottomAnchor.absolute = 10;
			widget.topAnchor.absolute = widget.bottomAnchor.absolute + childSprite.height;
		}
		else if (gameObject.activeSelf)
		{
			widget.bottomAnchor.absolute = 10;
			widget.topAnchor.absolute = widget.bottomAnchor.absolute + childSprite.height;
		}
	}
}
