// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic, Text and Image (engine): UI elements that keep what is set on them.
namespace UnityEngine.UI
{
    public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        // Null reads back as empty, as in the engine.
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        // Kept in [0, 1].
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        // Sizes the element to its sprite's pixels; the stand-in's sprites are blank placeholders
        // without pixels, so the size stays as it is.
        public void SetNativeSize()
        {
        }
    }
}
