// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass answering a stand-in device (display metrics, slide-out gamepad).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>The stand-in device's settings: DEVICE_WIDTH_PX, DEVICE_HEIGHT_PX, DEVICE_DPI, DEVICE_GAMEPAD_OPEN.</summary>
    public static class AndroidDevice
    {
        /// <summary>Slide-out gamepad open (navigationHidden answers 1) or closed (2).</summary>
        public static bool GamepadOpen = EnvDefault();

        internal static bool EnvDefault()
        {
            var v = Environment.GetEnvironmentVariable("DEVICE_GAMEPAD_OPEN");
            return v != null && (v.Trim() == "1" || v.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
        }

        static int Env(string name, int fallback)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return v != null && int.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) && n > 0 ? n : fallback;
        }
        public static int WidthPixels => Env("DEVICE_WIDTH_PX", 800);
        public static int HeightPixels => Env("DEVICE_HEIGHT_PX", 480);
        public static int Dpi => Env("DEVICE_DPI", 240);
    }

    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        /// <summary>
        /// The arguments are ignored and no Java object is created, unlike Unity, which constructs
        /// the Java object through JNI; every answer below comes from a fixed table keyed on
        /// className.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className ?? ""; }

        Exception Unknown(string what) =>
            new Exception("AndroidJavaObject stand-in: no answer for " + what + " on " + className);

        static T As<T>(object v) => v is T t ? t : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);

        public void Call(string methodName, params object[] args)
        {
            // Only Display.getMetrics is answered here, by filling the given object's fields from
            // AndroidDevice. Any other call throws, whereas Unity forwards it to the Java method.
            if (className == "android.view.Display" && methodName == "getMetrics" && args != null && args.Length == 1 && args[0] is AndroidJavaObject dm)
            {
                int dpi = AndroidDevice.Dpi;
                dm.fields["widthPixels"] = AndroidDevice.WidthPixels;
                dm.fields["heightPixels"] = AndroidDevice.HeightPixels;
                dm.fields["densityDpi"] = dpi;
                dm.fields["density"] = dpi / 160f;
                dm.fields["scaledDensity"] = dpi / 160f;
                dm.fields["xdpi"] = (float)dpi;
                dm.fields["ydpi"] = (float)dpi;
                return;
            }
            throw Unknown("Call(\"" + methodName + "\")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            string next = null;
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getWindowManager": next = "android.view.WindowManager"; break;
                case "android.view.WindowManager.getDefaultDisplay": next = "android.view.Display"; break;
                case "android.app.Activity.getResources": next = "android.content.res.Resources"; break;
                case "android.content.res.Resources.getConfiguration": next = "android.content.res.Configuration"; break;
            }
            if (next != null && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return (T)(object)new AndroidJavaObject(next);
            throw Unknown("Call<" + typeof(T).Name + ">(\"" + methodName + "\")");
        }

        public T Get<T>(string fieldName)
        {
            if (className == "android.content.res.Configuration" && fieldName == "navigationHidden")
                return As<T>(AndroidDevice.GamepadOpen ? 1 : 2);
            if (fields.TryGetValue(fieldName, out var v)) return As<T>(v);
            throw Unknown("Get<" + typeof(T).Name + ">(\"" + fieldName + "\")");
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            if (className == "android.content.res.Configuration")
            {
                if (fieldName == "NAVIGATIONHIDDEN_NO") return As<T>(1);
                if (fieldName == "NAVIGATIONHIDDEN_YES") return As<T>(2);
            }
            throw Unknown("GetStatic<" + typeof(T).Name + ">(\"" + fieldName + "\")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
