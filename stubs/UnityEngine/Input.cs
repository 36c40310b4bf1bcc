// Stand-in for the Unity engine: keyboard, pointer and the immediate-mode GUI. The host sets keys
// down and up (KeyCode.Mouse0 is the left mouse button) and the pointer in screen pixels from the
// bottom left.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown ? held.Add(key) : held.Remove(key)) (isDown ? down : up).Add(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>Only in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>"Horizontal": -1, 0 or 1 from the arrows or A and D.</summary>
        public static float GetAxis(string axisName) => axisName != "Horizontal" ? 0 :
            (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);

        /// <summary>"Jump" is Space.</summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            mousePosition = new Vector3(0, 0);
        }
    }

    /// <summary>Rectangles from the top left. A button is true in the frame the left button is released over it.</summary>
    public static class GUI
    {
        /// <summary>What was drawn in the last frame.</summary>
        public static readonly List<string> drawn = new List<string>();

        internal static bool Clicked(Rect r) =>
            Input.GetKeyUp(KeyCode.Mouse0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));

        public static void Box(Rect position, string text) => drawn.Add($"box \"{text}\" {position}");

        public static bool Button(Rect position, Texture image)
        {
            drawn.Add($"button {image?.name} {position}");
            return Clicked(position);
        }
    }

    /// <summary>Buttons stack 20 pixels high from the area's top; FlexibleSpace adds nothing.</summary>
    public static class GUILayout
    {
        static Rect area;
        static int count;

        public static void BeginArea(Rect screenRect)
        {
            area = screenRect;
            count = 0;
        }

        public static bool Button(string text)
        {
            var r = new Rect(area.x, area.y + 20 * count++, area.width, 20);
            GUI.drawn.Add($"button \"{text}\" {r}");
            return GUI.Clicked(r);
        }

        public static void BeginVertical() { }
        public static void FlexibleSpace() { }
        public static void EndVertical() { }
        public static void EndArea() { }
    }
}
