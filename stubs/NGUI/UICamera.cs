// Stand-in for NGUI's UICamera: the event system on a UI camera. It finds the collider under a
// pointer by raycasting from the cameras that carry a UICamera and sends NGUI's messages to the
// hit object with SendMessage: OnPress(bool), OnDrag(Vector2), OnClick().
// The engine stand-in has no touch screen, so the host plays the finger through the static
// Press / Move / Release / Click methods (pixel screen coordinates, origin bottom-left).
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    /// <summary>
    /// When a release sends OnClick: always, or only if the touch moved less than the
    /// click threshold in total.
    /// </summary>
    public enum ClickNotification
    {
        Always,
        BasedOnDelta
    }

    /// <summary>
    /// The state of one pointer (the mouse or a finger).
    /// </summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public ClickNotification clickNotification = ClickNotification.Always;
        public GameObject pressed;
        public GameObject current;
        public bool dragStarted;
        internal Camera pressedCam;
    }

    private const float DragThreshold = 4f;
    private const float ClickThreshold = 10f;

    /// <summary>
    /// The camera of the UICamera that handled the current event.
    /// </summary>
    public static Camera currentCamera;

    /// <summary>
    /// The pointer of the current event; the host's finger is touch 0.
    /// </summary>
    public static MouseOrTouch currentTouch;

    public static int currentTouchID;

    /// <summary>
    /// Where the last raycast hit, in world space.
    /// </summary>
    public static Vector3 lastWorldPosition = Vector3.zero;

    /// <summary>
    /// The game's own switch for inverted touches; a plain flag here.
    /// </summary>
    public static bool IsInverseTouchActive { get; set; }

    private Camera mCamera;

    private Camera cachedCamera
    {
        get
        {
            if (mCamera == null)
            {
                mCamera = GetComponent<Camera>();
            }
            return mCamera;
        }
    }

    /// <summary>
    /// Puts the finger down at screenPos: sends OnPress(true) to the object under it and makes
    /// that object the pressed one. Returns it (null when nothing is hit).
    /// </summary>
    public static GameObject Press(Vector2 screenPos)
    {
        Input.mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
        GameObject hit = Raycast(screenPos);
        currentTouchID = 0;
        currentTouch = new MouseOrTouch();
        currentTouch.pos = screenPos;
        currentTouch.clickNotification = ClickNotification.Always;
        currentTouch.pressed = hit;
        currentTouch.current = hit;
        currentTouch.pressedCam = currentCamera;
        Notify(hit, "OnPress", true);
        return hit;
    }

    /// <summary>
    /// Moves the finger to screenPos. While pressed, the moves add up; once they pass 4 pixels
    /// the drag starts, and from then on every move sends OnDrag(delta) to the pressed object.
    /// </summary>
    public static void Move(Vector2 screenPos)
    {
        Input.mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
        MouseOrTouch touch = currentTouch;
        if (touch == null || touch.pressed == null)
        {
            return;
        }
        currentTouchID = 0;
        touch.delta = screenPos - touch.pos;
        touch.pos = screenPos;
        touch.totalDelta += touch.delta;
        touch.current = Raycast(screenPos);
        RestoreCamera(touch);
        if (!touch.dragStarted && touch.totalDelta.magnitude > DragThreshold)
        {
            touch.dragStarted = true;
        }
        if (touch.dragStarted)
        {
            currentTouch = touch;
            Notify(touch.pressed, "OnDrag", touch.delta);
        }
    }

    /// <summary>
    /// Lifts the finger: sends OnPress(false) to the pressed object, then OnClick() if the touch
    /// allows a click (Always, or BasedOnDelta with under 10 pixels of total movement) and the
    /// finger is still over that object.
    /// </summary>
    public static void Release()
    {
        MouseOrTouch touch = currentTouch;
        if (touch == null || touch.pressed == null)
        {
            return;
        }
        currentTouchID = 0;
        GameObject pressed = touch.pressed;
        RestoreCamera(touch);
        Notify(pressed, "OnPress", false);
        touch.current = Raycast(touch.pos);
        RestoreCamera(touch);
        bool clickAllowed = touch.clickNotification == ClickNotification.Always
            || (touch.clickNotification == ClickNotification.BasedOnDelta && touch.totalDelta.magnitude < ClickThreshold);
        if (clickAllowed && touch.current == pressed)
        {
            currentTouch = touch;
            Notify(pressed, "OnClick", null);
        }
        touch.pressed = null;
        touch.dragStarted = false;
    }

    /// <summary>
    /// A tap: Press then Release at screenPos. Returns the object under it.
    /// </summary>
    public static GameObject Click(Vector2 screenPos)
    {
        GameObject hit = Press(screenPos);
        Release();
        return hit;
    }

    /// <summary>
    /// Events of a pressed touch report the camera that saw the press.
    /// </summary>
    private static void RestoreCamera(MouseOrTouch touch)
    {
        if (touch.pressedCam != null)
        {
            currentCamera = touch.pressedCam;
        }
    }

    private static void Notify(GameObject go, string message, object arg)
    {
        if (NGUITools.GetActive(go))
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The object whose enabled collider is nearest under screenPos, as seen by the first enabled
    /// UICamera (in scene order) that hits anything through its culling mask. Sets currentCamera
    /// to that camera (the first UI camera when nothing is hit) and lastWorldPosition to the hit
    /// point.
    /// </summary>
    private static GameObject Raycast(Vector2 screenPos)
    {
        Camera first = null;
        foreach (UICamera ui in FindObjectsOfType<UICamera>())
        {
            Camera cam = ui.cachedCamera;
            if (!ui.enabled || cam == null || !cam.enabled)
            {
                continue;
            }
            if (first == null)
            {
                first = cam;
            }
            if (cam.pixelWidth <= 0 || cam.pixelHeight <= 0 || !InView(cam, screenPos))
            {
                continue;
            }
            Ray ray = cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            float range = cam.farClipPlane - cam.nearClipPlane;
            RaycastHit[] hits = Physics.RaycastAll(ray, range > 0f ? range : float.PositiveInfinity, cam.cullingMask);
            if (hits.Length > 0)
            {
                currentCamera = cam;
                lastWorldPosition = hits[0].point;
                return hits[0].collider.gameObject;
            }
        }
        if (first != null)
        {
            currentCamera = first;
            lastWorldPosition = first.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
        }
        return null;
    }

    private static bool InView(Camera cam, Vector2 screenPos)
    {
        float x0 = Screen.width * cam.rect.x;
        float y0 = Screen.height * cam.rect.y;
        return screenPos.x >= x0 && screenPos.x <= x0 + cam.pixelWidth && screenPos.y >= y0 && screenPos.y <= y0 + cam.pixelHeight;
    }
}
