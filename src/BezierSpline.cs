/*
 * Static helpers evaluate quadratic and cubic Bezier curves and their first derivatives, and
 * BezierCurve applies the cubic ones to its four control points and maps the result into world
 * space through its transform.
 */
using UnityEngine;

public static class Bezier {
    public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
        // Clamping makes any t outside 0..1 return an endpoint, so t = 1.5 gives p2.
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * p0 +
            2f * oneMinusT * t * p1 +
            t * t * p2;
    }
    public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, float t) {
        return
            2f * (1f - t) * (p1 - p0) +
            2f * t * (p2 - p1);
    }
    /// <summary>
    /// Bernstein weights sum to one; with the default control points, t = 0.5 weights them 0.125,
    /// 0.375, 0.375, 0.125, giving (2.5, 0, 0).
    /// </summary>
    public static Vector3 GetPoint (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            oneMinusT * oneMinusT * oneMinusT * p0 +
            3f * oneMinusT * oneMinusT * t * p1 +
            3f * oneMinusT * t * t * p2 +
            t * t * t * p3;
    }

    public static Vector3 GetFirstDerivative (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return
            3f * oneMinusT * oneMinusT * (p1 - p0) +
            6f * oneMinusT * t * (p2 - p1) +
            3f * t * t * (p3 - p2);
    }
}
public class BezierCurve : MonoBehaviour {

    /// <summary>
    /// GetPoint and GetVelocity read indices 0 to 3, so the array needs at least four entries.
    /// </summary>
    public Vector3[] points;

    public Vector3 GetPoint (float t) {
        return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], t));
    }

    public Vector3 GetVelocity (float t) {
        // Subtracting the transform's position after TransformPoint removes translation, so the
        // derivative turns with the object's rotation and scale but is not offset by its position.
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], points[3], t)) - transform.position;
    }

    public Vector3 GetDirection (float t) {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; these defaults lie on
    /// a straight line along local x.
    /// </summary>
    public void Reset () {
        points = new Vector3[] {
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f),
            new Vector3(4f, 0f, 0f)
        };
    }
}
