/*
 * Containment and clamping tests for oriented boxes and planes, worked out in the shape's local
 * space, plus extension methods that format money and time strings and reset transforms.
 */
using UnityEngine;

public static class UtilityFunctions
{
    // For a Box(OBB)
    public static bool PointInBox(Matrix4x4 mat, Vector3 size, Vector3 point)
    {
        Vector3 half     = size / 2;
        // Moving the point into the box's local frame with the inverse matrix makes the box
        // axis-aligned and centred on the origin, so each axis becomes a simple half-size test;
        // size is in local units.
        Vector3 relPoint = mat.inverse.MultiplyPoint3x4( point );

        return  InRange( relPoint.x, -half.x, half.x ) &&
            InRange( relPoint.y, -half.y, half.y ) &&
            InRange( relPoint.z, -half.z, half.z );
    }

    // For a Plane
    public static bool PointInPlane(Matrix4x4 mat, Vector2 size, Vector3 point)
    {
        // The plane lies in local XZ: size.x bounds x, size.y bounds z, and local y is ignored, so
        // a point any height above the plane still counts.
        Vector3 half     = size / 2;
        Vector3 relPoint = mat.inverse.MultiplyPoint3x4( point );

        return  InRange( relPoint.x, -half.x, half.x ) &&
            InRange( relPoint.z, -half.y, half.y );
    }

    // Check Utility function
    public static bool InRange (float point, float min, float max)
    {
        // The bounds are strict, so a point exactly on a face counts as outside.
        return point > min && point < max;
    }

    // For a Box(OBB)
    public static Vector3 ClampPointInBox(Transform trans, Vector3 size, Vector3 loc)
    {
        Vector3 half     = size / 2;
        Vector3 relPoint = trans.InverseTransformPoint( loc );
        // Mathf.Clamp is inclusive, so a clamped point lands on the surface before TransformPoint
        // maps it back to world space.
        relPoint.x = Mathf.Clamp( relPoint.x, -half.x, half.x );
        relPoint.y = Mathf.Clamp( relPoint.y, -half.y, half.y );
        relPoint.z = Mathf.Clamp( relPoint.z, -half.z, half.z );
        return trans.TransformPoint( relPoint );
    }

    //For Plane
    public static Vector3 ClampPointInPlane(Transform trans, Vector2 size, Vector3 loc)
    {
        Vector3 half     = size / 2;
        Vector3 relPoint = trans.InverseTransformPoint( loc );
        relPoint.x = Mathf.Clamp( relPoint.x, -half.x, half.x );
        relPoint.z = Mathf.Clamp( relPoint.z, -half.y, half.y );
        return trans.TransformPoint( relPoint );
    }

    public static string ConvertToMoney(this int money)
    {
        // Under a culture that writes 1234 as "$1,234.00", the steps give "$1,234", then "$1.234",
        // then "1.234".
        string output = money.ToString("C");
        output  = output.Replace(".00", string.Empty);
        output  = output.Replace(",", ".");
        output =  output.Replace("$", string.Empty);

        return output;
    }

    public static string FormatedToTime(this float input)
    {
        if (input < 0)
        {
            input = 0;
        }

        int minutes;
        // Input 125 gives horas 2 and minutes 5, while seconds come from (125*60)%60 = 0, so the
        // result is "02:05:00".
        int horas = Mathf.FloorToInt(input/60);
        minutes = Mathf.FloorToInt((input - horas*60));
        int seconds = Mathf.FloorToInt((input * 60) % 60);

        string output  = horas < 10 ?   "0" + horas.ToString() : horas.ToString();
        output        += ":";
        output        +=      minutes < 10 ? "0" + minutes.ToString() : minutes.ToString();
        output        += ":";
        output        +=     seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();

        return output;
    }


    public static void ResetTransform(this Transform transform)
    {
        transform.position      = Vector3.zero;
        transform.rotation      = Quaternion.identity;
        transform.localScale    = Vector3.one;
    }

    public static void ResetLocalTransform(this Transform transform)
    {
        transform.localPosition      = Vector3.zero;
        transform.localRotation      = Quaternion.identity;
        transform.localScale    = Vector3.one;
    }


}
