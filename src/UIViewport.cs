/*
 * Each frame, fits this camera's viewport to the screen area between two world markers seen by a
 * source camera, and scales its orthographic size by that area's height.
 */
using UnityEngine;
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;
	private void Start()
	{
		this.mCam = GetComponent<Camera>();
		if (this.sourceCamera == null)
		{
			// Falls back to the camera tagged MainCamera.
			this.sourceCamera = Camera.main;
		}
	}
	private void LateUpdate()
	{
		if (this.topLeft != null && this.bottomRight != null)
		{
			Vector3 topLeftScreen = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
			Vector3 bottomRightScreen = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
			// Viewport values are 0–1 fractions from bottom-left; e.g. markers at screen (100,600)
			// and (500,200) on 1000x800 give x 0.1, y 0.25, width 0.4, height 0.5.
			Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			float orthoSize = this.fullSize * rect.height;
			if (rect != this.mCam.rect)
			{
				this.mCam.rect = rect;
			}
			if (this.mCam.orthographicSize != orthoSize)
			{
				this.mCam.orthographicSize = orthoSize;
			}
		}
	}
}
