// Stand-in for the Unity engine: Camera, GUI elements (GUITexture/GUIText hit tests), immediate-mode GUI recording, textures.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;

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

        /// <summary>Pixels (x, y) and depth along the view axis (z); the inverse of ScreenPointToRay.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f) return new Vector3(0, 0, local.z);
            float nx = local.x / (local.z * TanHalf * aspect), ny = local.y / (local.z * TanHalf);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>The point at depth position.z along the view axis under the pixel (x, y).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var ray = ScreenPointToRay(position);
            var fwd = transform.rotation * Vector3.forward;
            float cos = Vector3.Dot(ray.direction, fwd);
            return ray.GetPoint(cos > 1e-6f ? position.z / cos : position.z);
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
        public bool HitTest(Vector3 screenPosition, Camera camera) => HitTest(screenPosition);
    }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture;
        public Rect pixelInset;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public class GUIText : GUIElement
    {
        string textValue = "";
        public string text { get => textValue; set => textValue = value ?? ""; }
        public Color color = Color.white;
        public Material material = new Material();
        public Font font;
        public int fontSize;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Vector2 pixelOffset;
    }

    public class Texture : Object
    {
        public int width = 64, height = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Material() { }
        public Material(Material source) { if (source != null) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; } }
        public Material(Shader shader) { this.shader = shader; }
    }

    public class GUIStyle
    {
        public int fontSize;
        public Font font;
        public TextAnchor alignment;
        public bool wordWrap;
        public string name = "";
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; font = other.font; alignment = other.alignment; wordWrap = other.wordWrap; name = other.name; } }
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = { new GUIStyle() };
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle();
        public Font font;
    }

    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI: labels are recorded for the host; buttons never fire; text fields take the host's typing.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();
        internal static string typed = "";

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static GUISkin skin { get; set; } = new GUISkin();
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;

        internal static void BeginFrame() => labels.Clear();
        internal static void Reset()
        {
            labels.Clear();
            typed = "";
            color = backgroundColor = contentColor = Color.white;
        }

        public static void Label(Rect position, string text) => labels.Add(text ?? "");
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text ?? "");
        public static void Box(Rect position, string text) => labels.Add(text ?? "");
        public static void Box(Rect position, string text, GUIStyle style) => labels.Add(text ?? "");
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;

        public static string TextField(Rect position, string text) => TextField(position, text, -1);
        public static string TextField(Rect position, string text, GUIStyle style) => TextField(position, text, -1);
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) => TextField(position, text, maxLength);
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
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.labels.Add(text ?? "");
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
    }
}
