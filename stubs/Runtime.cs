// Stand-in for the JavaScript compiler's runtime: the members the code calls that .NET lacks.
using System.Collections.Generic;
using System.Globalization;
using System.Html;

namespace System
{
    public static class Script
    {
        /// <summary>Looks the dotted name up among the page's globals; undefined is falsy.</summary>
        public static object Literal(string code)
        {
            object value;
            return Host.Globals.TryGetValue(code, out value) ? value : false;
        }

        /// <summary>An object literal's name/value pairs: each name sets the field of that name.</summary>
        public static void SetFields(object target, object[] nameValues)
        {
            for (var i = 0; i < nameValues.Length; i += 2)
            {
                var field = target.GetType().GetField((string)nameValues[i]);
                var value = nameValues[i + 1];
                field.SetValue(target, field.FieldType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            }
        }

        public static string CharAt(this string text, int index)
        {
            return index >= 0 && index < text.Length ? text[index].ToString() : "";
        }

        public static List<string> Split(this string text, string separator)
        {
            return new List<string>(text.Split(new[] { separator }, StringSplitOptions.None));
        }

        public static List<T> Extract<T>(this List<T> list, int index)
        {
            return list.GetRange(index, list.Count - index);
        }
    }
}
