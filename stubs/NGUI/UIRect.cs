// Stand-in for NGUI's UIRect: the common base of widgets and panels, with its four side anchors
// (UIRect.AnchorPoint: a target Transform, a relative point along the target's side 0..1 and an
// absolute offset in pixels), SetAnchor, UpdateAnchors, and the public Update that re-applies the
// anchors every frame, as NGUI's "OnUpdate" anchor mode does.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// One side's anchor. The side sits at target's side point (relative 0 = left/bottom edge,
    /// 1 = right/top edge, 0.5 = centre) plus absolute pixels, in the anchored rect's parent
    /// space.
    /// </summary>
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }

        internal void Set(Transform target, float relative, int absolute)
        {
            this.target = target;
            this.relative = relative;
            this.absolute = absolute;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }

    /// <summary>
    /// True when at least one side has a (live) target.
    /// </summary>
    internal bool isAnchored
    {
        get
        {
            return HasTarget(leftAnchor) || HasTarget(rightAnchor) || HasTarget(bottomAnchor) || HasTarget(topAnchor);
        }
    }

    /// <summary>
    /// Anchors all four sides to go's rectangle: left and bottom to its left and bottom edges,
    /// right and top to its right and top edges, each with the given pixel offset; then applies
    /// them at once.
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.Set(t, 0f, left);
        rightAnchor.Set(t, 1f, right);
        bottomAnchor.Set(t, 0f, bottom);
        topAnchor.Set(t, 1f, top);
        UpdateAnchors();
    }

    /// <summary>
    /// The engine calls this every frame for an enabled rect; game scripts also call it to force
    /// an update. Re-applies the anchors, then does the rect's own per-frame work.
    /// </summary>
    public void Update()
    {
        if (isAnchored)
        {
            UpdateAnchors();
        }
        OnUpdate();
    }

    /// <summary>
    /// Applies the anchors now: each anchored side is placed from its target's rectangle.
    /// </summary>
    public virtual void UpdateAnchors()
    {
        if (!isAnchored)
        {
            return;
        }
        Transform parent = transform.parent;
        float left = 0f;
        float right = 0f;
        float bottom = 0f;
        float top = 0f;
        bool hasLeft = SidePosition(leftAnchor, parent, true, ref left);
        bool hasRight = SidePosition(rightAnchor, parent, true, ref right);
        bool hasBottom = SidePosition(bottomAnchor, parent, false, ref bottom);
        bool hasTop = SidePosition(topAnchor, parent, false, ref top);
        OnAnchor(hasLeft, left, hasRight, right, hasBottom, bottom, hasTop, top);
    }

    /// <summary>
    /// Receives the anchored sides in the parent's space; sides without a target are flagged
    /// false and must be left to the rect itself.
    /// </summary>
    protected virtual void OnAnchor(bool hasLeft, float left, bool hasRight, float right, bool hasBottom, float bottom, bool hasTop, float top)
    {
    }

    protected virtual void OnUpdate()
    {
    }

    private static bool HasTarget(AnchorPoint anchor)
    {
        return anchor != null && anchor.target != null;
    }

    private bool SidePosition(AnchorPoint anchor, Transform parent, bool horizontal, ref float value)
    {
        if (!HasTarget(anchor))
        {
            return false;
        }
        Vector3[] corners = TargetCorners(anchor.target);
        float min = float.PositiveInfinity;
        float max = float.NegativeInfinity;
        foreach (Vector3 world in corners)
        {
            Vector3 local = parent != null ? parent.InverseTransformPoint(world) : world;
            float v = horizontal ? local.x : local.y;
            min = Mathf.Min(min, v);
            max = Mathf.Max(max, v);
        }
        value = min + (max - min) * anchor.relative + anchor.absolute;
        return true;
    }

    /// <summary>
    /// The world corners of what a target stands for: a widget's rectangle, the UI Root's (or an
    /// unclipped panel's) screen area, a camera's view, or else the target's position alone.
    /// </summary>
    private Vector3[] TargetCorners(Transform target)
    {
        UIWidget widget = target.GetComponent<UIWidget>();
        if (widget != null)
        {
            return widget.WorldCorners();
        }
        UIRoot root = target.GetComponent<UIRoot>();
        if (root == null && target.GetComponent<UIPanel>() != null)
        {
            root = target.GetComponentInParent<UIRoot>();
        }
        if (root != null)
        {
            float h = root.activeHeight;
            float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
            return LocalRectCorners(root.transform, Vector2.zero, w, h);
        }
        Camera cam = target.GetComponent<Camera>();
        if (cam != null)
        {
            float depth = cam.orthographic ? 0f : Mathf.Abs(Vector3.Dot(transform.position - cam.transform.position, cam.transform.forward));
            float x0 = Screen.width * cam.rect.x;
            float y0 = Screen.height * cam.rect.y;
            float x1 = x0 + cam.pixelWidth;
            float y1 = y0 + cam.pixelHeight;
            return new[]
            {
                cam.ScreenToWorldPoint(new Vector3(x0, y0, depth)),
                cam.ScreenToWorldPoint(new Vector3(x0, y1, depth)),
                cam.ScreenToWorldPoint(new Vector3(x1, y1, depth)),
                cam.ScreenToWorldPoint(new Vector3(x1, y0, depth))
            };
        }
        return new[] { target.position };
    }

    /// <summary>
    /// Corners (bottom-left, top-left, top-right, bottom-right) of a w x h rectangle centred on
    /// centre in t's local space, in world space.
    /// </summary>
    internal static Vector3[] LocalRectCorners(Transform t, Vector2 centre, float w, float h)
    {
        float x0 = centre.x - w * 0.5f;
        float x1 = centre.x + w * 0.5f;
        float y0 = centre.y - h * 0.5f;
        float y1 = centre.y + h * 0.5f;
        return new[]
        {
            t.TransformPoint(new Vector3(x0, y0, 0f)),
            t.TransformPoint(new Vector3(x0, y1, 0f)),
            t.TransformPoint(new Vector3(x1, y1, 0f)),
            t.TransformPoint(new Vector3(x1, y0, 0f))
        };
    }
}
