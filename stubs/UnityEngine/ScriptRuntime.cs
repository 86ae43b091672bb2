// Stand-in for the Unity engine: the UnityScript and Boo runtime helpers the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
    /// <summary>UnityScript's dynamic Array: writing past the end grows it; reading past the end gives null.</summary>
    public class Array
    {
        readonly List<object> items = new List<object>();

        public Array() { }

        public object this[int index]
        {
            get => index >= 0 && index < items.Count ? items[index] : null;
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Pass-through casts, ToString for string, numeric conversions.</summary>
        public static object Coerce(object value, Type toType)
        {
            if (toType == null) return value;
            if (value == null) return toType.IsValueType ? Activator.CreateInstance(toType) : null;
            if (toType.IsInstanceOfType(value)) return value;
            if (toType == typeof(string)) return value.ToString();
            if (value is IConvertible && (toType.IsPrimitive || toType == typeof(decimal)))
                return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            if (toType.IsEnum && value is IConvertible)
                return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            throw new InvalidCastException("Cannot coerce " + value.GetType().FullName + " to " + toType.FullName);
        }

        public static bool ToBool(object value)
        {
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s.Length > 0;
                case UnityEngine.Object o: return (bool)o;
                case IConvertible c when !(value is char): return Convert.ToDouble(c, CultureInfo.InvariantCulture) != 0;
                default: return true;
            }
        }
    }
}
