// Stand-in for jQuery UI's position utility: places an element's `my` point on the `at` point of
// the `of` element, with sizes from the page's computed style.
using System.Globalization;
using System.Html;
using System.Text.RegularExpressions;
using AngleSharp.Dom;

namespace jQueryApi.UI
{
    public sealed class PositionOptions
    {
        public string my, at;
        public jQueryObject of;

        public PositionOptions(params object[] nameValues)
        {
            System.Script.SetFields(this, nameValues);
        }
    }

    public static class jQueryUIExtensions
    {
        /// <summary>Sets css left and top, relative to the `of` element.</summary>
        public static jQueryObject Position(this jQueryObject element, PositionOptions options)
        {
            var my = Point(options.my, element);
            var at = Point(options.at, options.of);
            return element.CSS("left", at[0] - my[0] + "px").CSS("top", at[1] - my[1] + "px");
        }

        private static double[] Point(string spec, jQueryObject of)
        {
            var style = Host.Page.DefaultView.GetComputedStyle(of.Elements[0]);
            var parts = spec.Split(' ');
            return new[] { Along(parts[0], style.GetPropertyValue("width"), "left", "right"), Along(parts[1], style.GetPropertyValue("height"), "top", "bottom") };
        }

        private static double Along(string part, string size, string start, string end)
        {
            var m = Regex.Match(part, @"^(\w+)([+-]\d+)?$");
            var fraction = m.Groups[1].Value == start ? 0 : m.Groups[1].Value == end ? 1 : 0.5;
            var offset = m.Groups[2].Success ? double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
            return fraction * double.Parse(size.Replace("px", ""), CultureInfo.InvariantCulture) + offset;
        }
    }
}
