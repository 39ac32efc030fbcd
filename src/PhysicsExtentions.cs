/*
 * Wraps physics raycasts with debug line drawing so ray paths show in the Scene view.
 */
using UnityEngine;

public static class PhysicsExtentions
{
    /// <summary>
    /// RaycastAll returns hits in no set order, so the loop keeps the nearest hit whose transform
    /// is not the ignored one; only that exact transform is skipped, not its children.
    /// </summary>
    public static bool Raycast(Transform ignoreObjTransform, Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask, Color color)
    {
        // The full ray is drawn in the given colour for one second and its first tenth in green
        // for two.
        Debug.DrawLine(origin, origin + direction * distance, color, 1);
        Debug.DrawLine(origin, origin + direction * distance / 10, Color.green, 2);

        RaycastHit hit;
        var dist = float.PositiveInfinity;

        var hits = Physics.RaycastAll(origin, direction, distance, layerMask);
        hitInfo = new RaycastHit();

        for (int i = 0; i < hits.Length; i++)
        {
            hit = hits[i];
            if (hit.transform != ignoreObjTransform && dist > hit.distance)
            {
                dist = hit.distance;
                hitInfo = hit;
            }
        }

        if (dist != float.PositiveInfinity)
            Debug.DrawLine(origin, origin + direction * hitInfo.distance, Color.blue, 1);

        // With no qualifying hit, dist stays infinite, the result is false and hitInfo stays a
        // default RaycastHit.
        return dist != float.PositiveInfinity;

    }

    /// <summary>
    /// Draws the whole ray in red for half a second, then returns a plain layer-masked raycast
    /// result.
    /// </summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
    {
        Debug.DrawLine(origin, origin +  direction*distance, Color.red, 0.5f);
        return Physics.Raycast(origin, direction, distance, layerMask);
    }
}
