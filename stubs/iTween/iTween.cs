// Stands in for the iTween animation plugin: PointOnPath (a point at a fraction of a Catmull-Rom
// path through the points) and DrawPath (an editor gizmo: nothing is drawn here).
using UnityEngine;

public class iTween
{
    public static void DrawPath(Vector3[] path, Color color) { }

    /// <summary>The point at percent (0..1) of the Catmull-Rom curve through path, its ends
    /// extended by mirroring the neighbouring points.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1) return path[0];
        int n = path.Length;
        Vector3[] pts = new Vector3[n + 2];
        for (int i = 0; i < n; i++) pts[i + 1] = path[i];
        pts[0] = path[0] + (path[0] - path[1]);
        pts[n + 1] = path[n - 1] + (path[n - 1] - path[n - 2]);

        int sections = n - 1;
        int cur = System.Math.Max(0, System.Math.Min((int)System.Math.Floor(percent * sections), sections - 1));
        float u = percent * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return ((b * 3f - a - c * 3f + d) * (u * u * u)
            + (a * 2f - b * 5f + c * 4f - d) * (u * u)
            + (c - a) * u
            + b * 2f) * 0.5f;
    }
}
