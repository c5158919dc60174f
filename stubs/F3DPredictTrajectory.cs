// Stand-in for the asset-store trajectory helper, written from its caller in player_projectile.cs.
using System;
using UnityEngine;

public static class F3DPredictTrajectory
{
    // The point to aim at so that a shot from `from` at `speed` meets a target that moved from
    // targetLastPos to target over the last frame; the target itself when no shot can meet it.
    public static Vector3 Predict(Vector3 from, Vector3 target, Vector3 targetLastPos, float speed)
    {
        if (Time.deltaTime <= 0f)
        {
            return target;
        }
        Vector3 velocity = (target - targetLastPos) / Time.deltaTime;
        Vector3 offset = target - from;
        // |offset + velocity t| = speed t, for the least t above zero
        float a = Vector3.Dot(velocity, velocity) - speed * speed;
        float b = 2f * Vector3.Dot(offset, velocity);
        float c = Vector3.Dot(offset, offset);
        float t = -1f;
        if (Math.Abs(a) < 1e-6f)
        {
            t = b < 0f ? -c / b : -1f;
        }
        else if (b * b - 4f * a * c >= 0f)
        {
            float root = MathF.Sqrt(b * b - 4f * a * c);
            float t1 = (-b - root) / (2f * a), t2 = (-b + root) / (2f * a);
            t = t1 > 0f && (t1 < t2 || t2 <= 0f) ? t1 : t2;
        }
        return t > 0f ? target + velocity * t : target;
    }
}
