// Stand-in for UnityEngine.UI's graphics (Graphic, MaskableGraphic, Image, Text): they keep their state;
// nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Material mMaterial;
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>A blank material of this graphic's own, made on first use.</summary>
        public virtual Material material { get { return mMaterial ??= new Material(); } set { mMaterial = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float mFillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        string mText = "";
        public virtual string text { get { return mText; } set { mText = value ?? ""; } }
    }
}
