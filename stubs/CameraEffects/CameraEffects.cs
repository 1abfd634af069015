// Stand-in for the VHS camera filter, the mirror reflection and DebugExtension: plain, they hold `enabled` or draw nothing.
using UnityEngine;

public class CameraFilterPack_TV_VHS : MonoBehaviour
{
}

public class MirrorReflectionCustom : MonoBehaviour
{
}

public static class DebugExtension
{
    public static void DrawArrow(Vector3 position, Vector3 direction, Color color)
    {
    }

    public static void DebugLocalCube(Matrix4x4 space, Vector3 size, Color color)
    {
    }
}
