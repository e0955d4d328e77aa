// Stands in for the engine's immediate-mode GUI: GUI.Button and GUILayout.Button answer true in the frame the host
// clicks that label (or the texture of that name), the skin in use, GUISkin with its named styles, GUIStyle and its
// state, and RectOffset (the padding of layout groups).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        static GUISkin s_Skin, s_DefaultSkin;
        static readonly List<string> s_Clicks = new List<string>();
        static int s_ClickedAt = -1;

        public static GUISkin skin
        {
            get => s_Skin != null ? s_Skin : s_DefaultSkin ?? (s_DefaultSkin = new GUISkin { name = "GameSkin" });
            set => s_Skin = value;
        }

        // The host clicks a button by its label or its texture's name; the click holds for the next frame's OnGUI.
        public static void HostClick(string labelOrTextureName)
        {
            if (Time.frameCount != s_ClickedAt) s_Clicks.Clear();
            s_ClickedAt = Time.frameCount;
            s_Clicks.Add(labelOrTextureName);
        }

        internal static bool Clicked(string labelOrTextureName)
        {
            if (Time.frameCount > s_ClickedAt + 1 || Time.frameCount < s_ClickedAt) s_Clicks.Clear();
            return Time.frameCount == s_ClickedAt + 1 && labelOrTextureName != null && s_Clicks.Contains(labelOrTextureName);
        }

        public static bool Button(Rect position, Texture image) => image != null && Clicked(image.name);
    }

    public class GUILayout
    {
        public static bool Button(string text) => GUI.Clicked(text);
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle[] customStyles = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            foreach (GUIStyle s in customStyles)
                if (s != null && s.name == styleName) return s;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return GUIStyle.none;
        }
    }

    [System.Serializable]
    public class GUIStyle
    {
        public static readonly GUIStyle none = new GUIStyle();
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(string name) { this.name = name; }
    }

    [System.Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
    }

    [System.Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}
