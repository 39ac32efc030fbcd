// Stand-in for NGUI's SpringPosition tween: while enabled it springs its transform toward
// target each frame (NGUIMath.SpringLerp with RealTime.deltaTime), then snaps onto the target
// and disables itself once within 0.001 squared distance.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    /// <summary>
    /// Whether target is a world position (else a local one).
    /// </summary>
    public bool worldSpace;

    private void Update()
    {
        float delta = RealTime.deltaTime;
        Vector3 current = worldSpace ? transform.position : transform.localPosition;
        Vector3 next = NGUIMath.SpringLerp(current, target, strength, delta);
        bool arrived = (next - target).sqrMagnitude < 0.001f;
        if (arrived)
        {
            next = target;
        }
        if (worldSpace)
        {
            transform.position = next;
        }
        else
        {
            transform.localPosition = next;
        }
        if (arrived)
        {
            enabled = false;
        }
    }
}
