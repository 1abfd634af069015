// Stand-in for Unity's UnityEngine.RectTransformUtility: UI-space points map to screen points unchanged.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
    }
}
