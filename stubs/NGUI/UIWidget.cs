// Stand-in for NGUI's UIWidget family: UIWidget (a sized, coloured rectangle whose
// pivot is its centre; enabled means drawn), and the widgets the game uses, UISprite (a sprite of
// an atlas, by name), UILabel (text) and UITexture (a texture). Nothing is rendered: the state
// is kept so that scripts, anchors, colliders and the host can read it.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
        BasedOnHeight
    }

    private const int MinSize = 2;

    [SerializeField]
    protected Color mColor = Color.white;

    [SerializeField]
    protected int mWidth = 100;

    [SerializeField]
    protected int mHeight = 100;

    /// <summary>
    /// Which side leads when the widget keeps its aspect ratio; the other one follows
    /// aspectRatio (width over height).
    /// </summary>
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

    public float aspectRatio = 1f;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    /// <summary>
    /// In pixels, at least 2. With BasedOnHeight the width follows the height, so a set is
    /// overruled; with BasedOnWidth the height follows.
    /// </summary>
    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Mathf.Max(MinSize, value);
            ApplyAspect();
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Mathf.Max(MinSize, value);
            ApplyAspect();
        }
    }

    /// <summary>
    /// Sets both sides; with a kept aspect ratio the leading side is taken and the other one
    /// recomputed from aspectRatio.
    /// </summary>
    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(MinSize, w);
        mHeight = Mathf.Max(MinSize, h);
        ApplyAspect();
    }

    private void ApplyAspect()
    {
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
        {
            mHeight = Mathf.Max(MinSize, Mathf.RoundToInt(mWidth / aspectRatio));
        }
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
        {
            mWidth = Mathf.Max(MinSize, Mathf.RoundToInt(mHeight * aspectRatio));
        }
        else if (keepAspectRatio == AspectRatioSource.Free)
        {
            aspectRatio = (float)mWidth / mHeight;
        }
    }

    /// <summary>
    /// The rectangle's corners in world space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    internal Vector3[] WorldCorners()
    {
        return LocalRectCorners(transform, Vector2.zero, mWidth, mHeight);
    }

    /// <summary>
    /// Sides anchored in pairs set the size and centre; a single anchored side moves the widget
    /// and keeps its size (a kept aspect ratio may resize the free axis).
    /// </summary>
    protected override void OnAnchor(bool hasLeft, float left, bool hasRight, float right, bool hasBottom, float bottom, bool hasTop, float top)
    {
        bool both = hasLeft && hasRight;
        bool bothVertical = hasBottom && hasTop;
        if (both)
        {
            mWidth = Mathf.Max(MinSize, Mathf.RoundToInt(right - left));
        }
        if (bothVertical)
        {
            mHeight = Mathf.Max(MinSize, Mathf.RoundToInt(top - bottom));
        }
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth && !bothVertical && aspectRatio > 0f)
        {
            mHeight = Mathf.Max(MinSize, Mathf.RoundToInt(mWidth / aspectRatio));
        }
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight && !both)
        {
            mWidth = Mathf.Max(MinSize, Mathf.RoundToInt(mHeight * aspectRatio));
        }
        else if (keepAspectRatio == AspectRatioSource.Free)
        {
            aspectRatio = (float)mWidth / mHeight;
        }

        Vector3 pos = transform.localPosition;
        float x = pos.x;
        float y = pos.y;
        if (both)
        {
            x = (left + right) * 0.5f;
        }
        else if (hasLeft)
        {
            x = left + mWidth * 0.5f;
        }
        else if (hasRight)
        {
            x = right - mWidth * 0.5f;
        }
        if (bothVertical)
        {
            y = (bottom + top) * 0.5f;
        }
        else if (hasBottom)
        {
            y = bottom + mHeight * 0.5f;
        }
        else if (hasTop)
        {
            y = top - mHeight * 0.5f;
        }
        transform.localPosition = new Vector3(x, y, pos.z);
    }
}

/// <summary>
/// A widget showing the sprite of that name from its atlas.
/// </summary>
public class UISprite : UIWidget
{
    [SerializeField]
    private string mSpriteName;

    /// <summary>
    /// Changing the sprite keeps the widget's size, as in NGUI.
    /// </summary>
    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

/// <summary>
/// A widget showing a text at a font size; its size is whatever was set (no text measuring).
/// </summary>
public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = "";

    [SerializeField]
    private int mFontSize = 16;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; }
    }
}

/// <summary>
/// A widget showing a whole texture.
/// </summary>
public class UITexture : UIWidget
{
    [SerializeField]
    private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
