// Stand-in for UnityEngine.UI's layout components (CanvasScaler, HorizontalLayoutGroup): settings only; no
// layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

    public class HorizontalLayoutGroup : UIBehaviour { }
}
