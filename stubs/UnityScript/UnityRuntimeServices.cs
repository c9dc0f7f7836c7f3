// Stand-in for the script language's runtime (UnityScript.Lang): a small working replacement of the
// members that the compiled scripts call.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        /// <summary>Throws on text that is not a whole number.</summary>
        public static int parseInt(string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object collection) => new ListEnumerator((IList)collection);

        /// <summary>Writes the value back where the enumerator stands.</summary>
        public static void Update(IEnumerator enumerator, object value) => ((ListEnumerator)enumerator).Set(value);

        /// <summary>Calls the method by name.</summary>
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (var change in changes)
                if (!change.Propagate()) break;
        }

        public abstract class ValueTypeChange
        {
            internal abstract bool Propagate();
        }

        /// <summary>Sets the member back on its target while the value is a value type.</summary>
        public class MemberValueTypeChange : ValueTypeChange
        {
            readonly object target, value;
            readonly string member;

            public MemberValueTypeChange(object target, string member, object value)
            {
                this.target = target;
                this.member = member;
                this.value = value;
            }

            internal override bool Propagate()
            {
                if (!(value is ValueType)) return false;
                RuntimeServices.SetProperty(target, member, value);
                return true;
            }
        }

        class ListEnumerator : IEnumerator
        {
            readonly IList list;
            int index = -1;

            public ListEnumerator(IList list) => this.list = list;
            public object Current => list[index];
            public bool MoveNext() => ++index < list.Count;
            public void Reset() => index = -1;
            public void Set(object value) => list[index] = value;
        }
    }
}
