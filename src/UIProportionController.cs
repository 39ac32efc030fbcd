/*
 * On wake, sets the NGUI root to a fixed virtual size, so the UI keeps the base proportions on
 * different screens.
 */
using UnityEngine;

public class UIProportionController : MonoBehaviour
{
	public enum ResolutionType
	{
		resolutionByWidthHeight,
		resolutionByWidthOnly
	}

	public ResolutionType currentUIResolution;

	public UIPanel startPanel;

	public float baseWidth = 960f;

	public float baseHeight = 640f;

	private void Awake()
	{
		UIRoot root = gameObject.GetComponent<UIRoot>();
		root.scalingStyle = UIRoot.Scaling.FixedSize;
		if (currentUIResolution == ResolutionType.resolutionByWidthHeight)
		{
			SetResolutionByWidthHeight(root);
		}
		else
		{
			SetResolutionByWidthOnly(root);
		}
		if (startPanel != null)
		{
			// Refreshes the start panel so it picks up the new root size.
			startPanel.Update();
		}
	}

	private void SetResolutionByWidthHeight(UIRoot root)
	{
		root.scalingStyle = UIRoot.Scaling.FixedSize;
		root.manualHeight = (int)baseHeight;
		root.maximumHeight = (int)baseHeight;
		root.minimumHeight = (int)baseHeight;
		// A screen narrower than the base aspect gets a taller virtual height, so the full base
		// width stays visible. A 1024x768 screen with a 960x640 base gives 768/1024*960 = 720.
		if ((float)Screen.width / (float)Screen.height < baseWidth / baseHeight)
		{
			float manualHeight = (float)Screen.height / (float)Screen.width * baseWidth;
			root.manualHeight = (int)manualHeight;
		}
	}

	private void SetResolutionByWidthOnly(UIRoot root)
	{
		// Width-only mode always derives the height from the width, so a 1920x1080 screen gets
		// 1080/1920*960 = 540.
		float manualHeight = (float)Screen.height / (float)Screen.width * baseWidth;
		root.manualHeight = (int)manualHeight;
	}
}
