// Stand-in for NGUI's UIPanel: the container that draws the widgets below it, with its depth
// (order among panels), sortingOrder (renderer sorting) and alpha (multiplies its widgets'
// alpha). No clipping: a panel's own anchors have nothing to move, and UpdateAnchors re-applies
// the anchors of the widgets the panel owns.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    private float mAlpha = 1f;

    [SerializeField]
    private int mDepth;

    [SerializeField]
    private int mSortingOrder;

    /// <summary>
    /// 0..1; a widget is visible only while its alpha times its panels' alpha is above zero.
    /// </summary>
    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    /// <summary>
    /// Applies the panel's own anchors, then those of every active widget whose nearest panel is
    /// this one, parents before children so chained anchors see updated targets.
    /// </summary>
    public override void UpdateAnchors()
    {
        base.UpdateAnchors();
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
        {
            if (widget.GetComponentInParent<UIPanel>() == this)
            {
                widget.UpdateAnchors();
            }
        }
    }
}
