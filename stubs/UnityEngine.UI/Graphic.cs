// Stands in for the engine's UI graphics: Graphic (colour, rectTransform), Text and Image. The console is the screen:
// a Text prints its text on a line of its own when it becomes shown (enabled, object active) and when it changes
// while shown.
using System;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (value == m_Text) return;
                m_Text = value;
                if (m_EnableSent) Console.WriteLine(m_Text); // shown already: OnEnable prints it otherwise
            }
        }

        void OnEnable() { if (m_Text.Length > 0) Console.WriteLine(m_Text); }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }
}
