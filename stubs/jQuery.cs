// Stand-in for jQuery, as the browser API names its members: selections of the page's elements,
// handed on to the AngleSharp document that System.Html.Host loads.
using System.Collections.Generic;
using System.Html;
using Element = System.Html.Element;
using System.Linq;
using AngleSharp.Css.Dom;
using AngleSharp.Dom;
using AngleSharp.Html.Dom.Events;
using AngleSharp.Html.Dom;

namespace jQueryApi
{
    public delegate void jQueryEventHandler(jQueryEvent e);

    public sealed class jQueryEvent
    {
        public readonly bool ShiftKey;

        internal jQueryEvent(bool shiftKey)
        {
            ShiftKey = shiftKey;
        }
    }

    public static class jQuery
    {
        public static jQueryObject Select(string selector)
        {
            return new jQueryObject(Host.Page.QuerySelectorAll(selector));
        }

        public static jQueryObject FromObject(object element)
        {
            return new jQueryObject(new[] { ((Element)element).Node });
        }

        public static jQueryObject FromHtml(string html)
        {
            var holder = Host.Page.CreateElement("div");
            holder.InnerHtml = html;
            return new jQueryObject(holder.Children.ToList());
        }
    }

    public sealed class jQueryObject
    {
        internal readonly List<IElement> Elements;

        internal jQueryObject(IEnumerable<IElement> elements)
        {
            Elements = elements.ToList();
        }

        public Element GetElement(int index)
        {
            return Host.Wrap(Elements[index]);
        }

        public jQueryObject AppendTo(jQueryObject target)
        {
            // Appends to the first target element only; jQuery also puts a copy into each further
            // target.
            foreach (var element in Elements) target.Elements[0].AppendChild(element);
            return this;
        }

        /// <summary>Wraps each element in a copy of the html, inside its innermost element.</summary>
        public jQueryObject Wrap(string html)
        {
            foreach (var element in Elements)
            {
                var wrapper = jQuery.FromHtml(html).Elements[0];
                element.Parent.ReplaceChild(wrapper, element);
                var inner = wrapper;
                while (inner.FirstElementChild != null) inner = inner.FirstElementChild;
                inner.AppendChild(element);
            }
            return this;
        }

        public jQueryObject Parent()
        {
            return new jQueryObject(Elements.Select(e => e.ParentElement).Distinct());
        }

        public jQueryObject CSS(string name, string value)
        {
            foreach (var element in Elements) element.GetStyle().SetProperty(name, value);
            return this;
        }

        public string GetValue()
        {
            // Reads the first element as a text area; jQuery's val also reads inputs and selects.
            return ((IHtmlTextAreaElement)Elements[0]).Value;
        }

        public jQueryObject Value(string value)
        {
            foreach (IHtmlTextAreaElement element in Elements) element.Value = value;
            return this;
        }

        public jQueryObject Click(jQueryEventHandler handler)
        {
            foreach (var element in Elements)
                element.AddEventListener("click", (sender, e) => handler(new jQueryEvent(((MouseEvent)e).IsShiftPressed)));
            return this;
        }
    }
}
