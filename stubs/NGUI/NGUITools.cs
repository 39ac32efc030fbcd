// Stand-in for NGUI's NGUITools helpers the game calls: activating objects, asking whether an
// object is active, and giving a widget a BoxCollider of its size so UICamera can hit it.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Activates or deactivates the object (NGUI also walks the children; the plain SetActive
    /// gives the same end state here).
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>
    /// True for a live object that is active in the hierarchy.
    /// </summary>
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Gives go a BoxCollider (its existing one if it has one) covering its widget: size
    /// (width, height, 0) centred on the widget's centre, which is the pivot here. Without a
    /// widget on go, the collider covers the widgets below it; with none at all it is left as it
    /// is. Returns the collider, or null for no object.
    /// </summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = go.AddComponent<BoxCollider>();
        }
        box.isTrigger = true;
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            box.center = Vector3.zero;
            box.size = new Vector3(widget.width, widget.height, 0f);
            return box;
        }
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget child in go.GetComponentsInChildren<UIWidget>())
        {
            foreach (Vector3 corner in child.WorldCorners())
            {
                Vector3 local = go.transform.InverseTransformPoint(corner);
                min = any ? Vector3.Min(min, local) : local;
                max = any ? Vector3.Max(max, local) : local;
                any = true;
            }
        }
        if (any)
        {
            box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, 0f);
            box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
        }
        return box;
    }
}
