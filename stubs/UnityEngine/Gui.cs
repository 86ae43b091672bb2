// Stand-in for the Unity engine: Camera, GUI elements (GUITexture/GUIText hit tests), immediate-mode GUI recording, textures.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        /// <summary>The first enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.Cameras)
                    if (!c.destroyed && c.enabled && c.go.CompareTag("MainCamera") && c.go.activeInHierarchy && c.go.InScene) return c;
                return null;
            }
        }
        public static Camera mainCamera => main;

        float TanHalf => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Pinhole camera at the transform's world position looking along its forward (+Z rotated).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
            float ny = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
            var local = new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class GUIElement : Behaviour
    {
        /// <summary>The screen rectangle: centred on the world position (x, y in 0..1 of the screen), size = world scale × screen.</summary>
        public Rect GetScreenRect()
        {
            var p = transform.position;
            var s = transform.lossyScale;
            float w = Math.Abs(s.x) * Screen.width, h = Math.Abs(s.y) * Screen.height;
            return new Rect(p.x * Screen.width - w / 2f, p.y * Screen.height - h / 2f, w, h);
        }

        /// <summary>Hits only while the object is active in the hierarchy and part of the scene.</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            if (destroyed || go == null || !go.activeInHierarchy || !go.InScene) return false;
            var r = GetScreenRect();
            return screenPosition.x >= r.x && screenPosition.x <= r.x + r.width
                && screenPosition.y >= r.y && screenPosition.y <= r.y + r.height;
        }
    }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
    }

    public class GUIText : GUIElement
    {
        string textValue = "";
        public string text { get => textValue; set => textValue = value ?? ""; }
    }

    public class Texture : Object { }

    public class GUIStyle { }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = { new GUIStyle() };
    }

    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI: labels are recorded for the host; text fields take the host's typing.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        internal static string typed = "";

        public static Color color { get; set; } = Color.white;

        internal static void BeginFrame() => labels.Clear();
        internal static void Reset()
        {
            labels.Clear();
            typed = "";
            color = Color.white;
        }

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text ?? "");

        /// <summary>Returns `text` plus what the host typed since the last call ('\b' deletes), cut to maxLength.
        /// A '\t' moves on, as Tab does: the rest of the typing goes to the next TextField drawn.</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            var sb = new System.Text.StringBuilder(text ?? "");
            int tab = typed.IndexOf('\t');
            foreach (char ch in tab < 0 ? typed : typed.Substring(0, tab))
            {
                if (ch == '\b') { if (sb.Length > 0) sb.Length--; }
                else sb.Append(ch);
            }
            typed = tab < 0 ? "" : typed.Substring(tab + 1);
            var result = sb.ToString();
            if (maxLength > 0 && result.Length > maxLength) result = result.Substring(0, maxLength);
            return result;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.labels.Add(text ?? "");
    }
}
