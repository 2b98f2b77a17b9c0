// Stand-in for UnityEngine.RectTransformUtility and ICanvasRaycastFilter (UnityEngine's UI module): UI space is
// taken as screen space (a screen-space-overlay canvas), so the camera argument does not change the answer.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the plane of rect (at rect's z).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        /// <summary>Whether the screen point falls inside rect's rectangle, scaled by its world scale.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 scale = rect.lossyScale, local = (Vector3)screenPoint - rect.position;
            Rect r = rect.rect;
            if (scale.x == 0 || scale.y == 0) return false;
            return r.Contains(new Vector2(local.x / scale.x, local.y / scale.y));
        }
    }
}
