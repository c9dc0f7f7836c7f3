// Stand-in for the engine's immediate-mode GUI: each control drawn in a frame is a line of the text
// screen; `click CAPTION` and `field N TEXT` from the input script answer it in the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; }
        internal static string click;
        internal static readonly Dictionary<int, string> fields = new Dictionary<int, string>();
        internal static int fieldCount;
        static Rect window;
        static int windowId, dragged = -1;

        /// <summary>Calls the window function and returns the rect, moved if the window is dragged.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Engine.Draw($"window {text} {clientRect}");
            window = clientRect;
            windowId = id;
            func(id);
            return window;
        }

        public static bool Button(Rect position, string text) => GUILayout.Button(text);

        /// <summary>While mouse button 0, pressed inside that part of the window, stays down, the window moves with the mouse.</summary>
        public static void DragWindow(Rect position)
        {
            var mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            var handle = new Rect(window.x + position.x, window.y + position.y, Math.Min(position.width, window.width), Math.Min(position.height, window.height));
            if (!Input.GetMouseButton(0)) dragged = -1;
            else if (Input.GetMouseButtonDown(0) && handle.Contains(mouse)) dragged = windowId;
            else if (dragged == windowId)
            {
                window.x += Input.mouseDelta.x;
                window.y -= Input.mouseDelta.y;
            }
        }
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) =>
            GUI.Window(id, screenRect, func, text);

        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Engine.Draw("button " + text);
            return GUI.click == text;
        }

        public static void Label(string text, params GUILayoutOption[] options) => Engine.Draw("label " + text);

        /// <summary>The Nth text field drawn returns the text given by `field N TEXT`, cut to maxLength.</summary>
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
        {
            if (GUI.fields.TryGetValue(GUI.fieldCount++, out string given)) text = given.Length > maxLength ? given.Substring(0, maxLength) : given;
            Engine.Draw("field " + text);
            return text;
        }

        /// <summary>Returns the index of the image named by `click NAME`; the chosen image is marked.</summary>
        public static int Toolbar(int selected, Texture[] images, params GUILayoutOption[] options)
        {
            int clicked = Array.FindIndex(images, image => image.name == GUI.click);
            if (clicked >= 0) selected = clicked;
            Engine.Draw("toolbar " + string.Join(" ", images.Select((image, i) => i == selected ? $"[{image.name}]" : image.name)));
            return selected;
        }
    }
}
