// Stand-in for NGUI's UIRoot: the top of a UI tree. It scales its transform so that the UI's
// virtual height (activeHeight units) fills the view of a UI camera of orthographicSize 1, i.e.
// one UI unit is one virtual pixel: localScale = 2 / activeHeight on every axis.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles
    }

    /// <summary>
    /// PixelPerfect: the virtual height is the screen height clamped to
    /// [minimumHeight, maximumHeight]. FixedSize: it is manualHeight. FixedSizeOnMobiles:
    /// FixedSize on phone and tablet platforms, PixelPerfect elsewhere.
    /// </summary>
    public Scaling scalingStyle = Scaling.PixelPerfect;

    public int manualHeight = 720;

    public int minimumHeight = 320;

    public int maximumHeight = 1536;

    public int activeHeight
    {
        get
        {
            int h;
            if (scalingStyle == Scaling.FixedSize || (scalingStyle == Scaling.FixedSizeOnMobiles && IsMobile))
            {
                h = manualHeight;
            }
            else
            {
                h = Screen.height;
                if (h < minimumHeight)
                {
                    h = minimumHeight;
                }
                if (h > maximumHeight)
                {
                    h = maximumHeight;
                }
            }
            return Mathf.Max(1, h);
        }
    }

    private static bool IsMobile
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.WP8Player:
                case RuntimePlatform.WSAPlayerARM:
                    return true;
                default:
                    return false;
            }
        }
    }

    private void Awake()
    {
        UpdateScale();
    }

    private void Start()
    {
        UpdateScale();
    }

    private void Update()
    {
        UpdateScale();
    }

    private void UpdateScale()
    {
        float s = 2f / activeHeight;
        transform.localScale = new Vector3(s, s, s);
    }
}
