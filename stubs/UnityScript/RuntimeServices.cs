// Stand-in for the script runtime's helpers (Boo.Lang.Runtime): a small working replacement of the
// members that the compiled scripts call, done through reflection.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>A negative index counts from the end of the array.</summary>
        public static int NormalizeArrayIndex(Array array, int index) => index < 0 ? index + array.Length : index;

        /// <summary>Reads a public property or field by name.</summary>
        public static object GetProperty(object target, string name)
        {
            var property = target.GetType().GetProperty(name);
            return property != null ? property.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        public static object SetProperty(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name);
            if (property != null) property.SetValue(target, value);
            else target.GetType().GetField(name).SetValue(target, value);
            return value;
        }

        /// <summary>Equal values; numbers of any type are compared by value.</summary>
        public static bool EqualityOperator(object left, object right) =>
            IsNumber(left) && IsNumber(right) ? Convert.ToDouble(left) == Convert.ToDouble(right) : Equals(left, right);

        static bool IsNumber(object value) => value is int or long or short or byte or sbyte or uint or ulong or ushort or float or double or decimal;

        public static object Coerce(object value, Type type) =>
            value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);

        public static int UnboxInt32(object value) => Convert.ToInt32(value);
    }
}
