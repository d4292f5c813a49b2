using UnityEngine;

/// <summary>
/// A Bézier curve through its control points, from the first to the last.
/// </summary>
[System.Serializable]
public class BezierPath
{
    public Vector3[] points;

    // Steps used to measure the curve's length.
    private const int Steps = 100;

    /// <summary>
    /// The point at t, clamped to 0..1, by de Casteljau's construction.
    /// </summary>
    public Vector3 GetPositionByT(float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        Vector3[] p = (Vector3[])points.Clone();
        for (int n = p.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                p[i] = p[i] + (p[i + 1] - p[i]) * t;
            }
        }
        return p[0];
    }

    /// <summary>
    /// The point the given distance along the curve, clamped at its end.
    /// </summary>
    public Vector3 GetPositionByDistance(float distance)
    {
        Vector3 last = points[0];
        for (int i = 1; i <= Steps; i++)
        {
            Vector3 next = GetPositionByT((float)i / Steps);
            float step = (next - last).magnitude;
            if (step > 0 && distance <= step)
            {
                return last + (next - last) * (distance / step);
            }
            distance -= step;
            last = next;
        }
        return last;
    }
}
