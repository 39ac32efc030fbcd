// Stand-in for NGUI's NGUIMath spring helpers and RealTime clock: frame-rate independent
// damped-spring motion (a spring of strength s closes the fraction 1 - e^(-s * dt) of the
// remaining gap in dt seconds) and the unscaled frame time.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// The fraction of the remaining way a spring of that strength covers in deltaTime.
    /// </summary>
    private static float SpringFactor(float strength, float deltaTime)
    {
        if (deltaTime <= 0f || strength <= 0f)
        {
            return 0f;
        }
        return 1f - (float)System.Math.Exp(-strength * deltaTime);
    }

    /// <summary>
    /// Moves from toward to by the spring's share of the gap for this step.
    /// </summary>
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringFactor(strength, deltaTime));
    }

    /// <summary>
    /// Treats velocity as the distance still to travel: this step travels the spring's share of
    /// it, velocity keeps the rest (it decays by e^(-strength * deltaTime)), and the distance
    /// travelled is returned. The returned steps add up to the starting velocity.
    /// </summary>
    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        Vector3 offset = velocity * SpringFactor(strength, deltaTime);
        velocity -= offset;
        return offset;
    }
}

public static class RealTime
{
    /// <summary>
    /// Seconds since the previous frame (the engine has no time scale, so real and game time
    /// agree).
    /// </summary>
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }
}
