// The game's geometry helpers: nearest points on a segment and on a polyline (used for spawns and passenger paths).
using UnityEngine;

public static class Math3D
{
    public struct LineInfo
    {
        // Index of the segment's end point: for the segment points[i]..points[i + 1] this is i + 1.
        public int lineNumber;
        // The nearest point on the polyline.
        public Vector3 collision;
    }

    public static Vector3 ProjectPointOnLineClamp(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {
        Vector3 line = lineEnd - lineStart;
        float sqrLength = Vector3.Dot(line, line);
        if (sqrLength < 1e-12f)
        {
            return lineStart;
        }
        float t = Mathf.Clamp01(Vector3.Dot(point - lineStart, line) / sqrLength);
        return lineStart + line * t;
    }

    // With no points the result is line 0 at the point itself; with one point, line 1 at that point.
    public static LineInfo ProjectPointOnLines(Vector3 point, Vector3[] points)
    {
        LineInfo info = new LineInfo();
        info.collision = point;
        if (points == null || points.Length == 0)
        {
            return info;
        }
        info.lineNumber = 1;
        info.collision = points[0];
        float closest = float.PositiveInfinity;
        for (int i = 0; i + 1 < points.Length; i++)
        {
            Vector3 projection = ProjectPointOnLineClamp(points[i], points[i + 1], point);
            float distance = (point - projection).sqrMagnitude;
            if (distance < closest)
            {
                closest = distance;
                info.lineNumber = i + 1;
                info.collision = projection;
            }
        }
        return info;
    }
}
