/*
 * Shrinks and lifts this object while ads are on and restores it when they go off. Init runs once,
 * capturing the starting scale, picking a factor from the screen's aspect ratio and subscribing to
 * the GameManager's ad-change event. CheckAdAndScaleIfNeed runs on enable and on each ad change,
 * and the scale state makes every upward move pair with one downward move.
 */
using UnityEngine;

public class UISizeWithAdController : MonoBehaviour
{
	private enum ObjectScaleState
	{
		state_NotScaled,
		state_Scaled
	}

    [SerializeField]
    private Vector3 scaleVector = new Vector3(0.9f, 0.9f, 0.9f);
    [SerializeField]
    private float scaleDY = 50f;	

	private float scaleFactor = 1f;
	private float scaleProportion1 = 1.3f;
	private float scaleProportion2 = 1.5f;
	private float scaleProportion3 = 1.6f;
	private float scaleProportion4 = 1.7f;

	private ObjectScaleState scaleState;
	private GameObject scaleObject;
	private Vector3 baseScale;

	private bool wasInit = false;

	private EscapeEngine.GameManager manager;

	private void Start()
	{
		Init();
	}

	private void OnDestroy()
	{
		// The Equals(null) check catches a GameManager that Unity has already destroyed while the
		// C# reference is still set.
		if(manager != null && !manager.Equals(null))
		{		
			manager.OnAdChanged -= CheckAdAndScaleIfNeed;
		}
	}

	private void OnEnable()
	{
		// OnEnable runs before Start, so Init does its work here and the call in Start returns
		// early.
		Init();
		CheckAdAndScaleIfNeed();
	}

	private void Init()
	{
		if(wasInit)
			return;

		scaleObject = gameObject;
		manager = EscapeEngine.GameManager.Instance;
		baseScale = scaleObject.transform.localScale;
		scaleState = ObjectScaleState.state_NotScaled;

		SetScreenProportions();

		manager.OnAdChanged += CheckAdAndScaleIfNeed;

		wasInit = true;
	}

	private void CheckAdAndScaleIfNeed()
	{
		if(manager.bIsAdsEnabled && scaleState == ObjectScaleState.state_NotScaled)
		{
			// The ad scale replaces the base scale rather than multiplying it; with factor 1.2 and
			// default values the object becomes 1.08 in each axis and rises 60 units.
			scaleObject.transform.localScale = scaleVector * scaleFactor;
			scaleObject.transform.localPosition += Vector3.up * scaleDY * scaleFactor;

			scaleState = ObjectScaleState.state_Scaled;
		}
		else if(!manager.bIsAdsEnabled && scaleState == ObjectScaleState.state_Scaled)
		{
			Debug.Log("Check SCALE !!!");

			// The downward move uses the same scaleDY and scaleFactor as the upward one, so the
			// position returns to where it was.
			scaleObject.transform.localPosition +=  Vector3.down * scaleDY * scaleFactor;
			scaleObject.transform.localScale = baseScale;
			scaleState = ObjectScaleState.state_NotScaled;
		}
	}

	private void SetScreenProportions()
	{
		// The ratio is checked within 0.08 of each proportion in order and the first match wins;
		// for example 2048 by 1536 gives 1.333, which is near 1.3, so the factor is 1.2, while a
		// ratio of 1.55 matches 1.5 before 1.6. A ratio matching none keeps the factor at 1.
		float screenProportion = (float)(Screen.width) / (float)(Screen.height);

		if(Mathf.Abs(screenProportion - scaleProportion1) <= 0.08f)
		{
			scaleFactor = 1.2f;
			return;
		}
		if(Mathf.Abs(screenProportion - scaleProportion2) <= 0.08f)
		{
			scaleFactor = 1.15f;
			return;
		}
		if(Mathf.Abs(screenProportion - scaleProportion3) <= 0.08f)
		{
			scaleFactor = 1.05f;
			return;
		}
		if(Mathf.Abs(screenProportion - scaleProportion4) <= 0.08f)
		{
			scaleFactor = 1f;
			return;
		}
	}

}
