// Stand-in: the host's side of the browser page that Html.cs stands in for. It loads a page into an
// AngleSharp document, holds the page's globals, clicks elements and runs the page's timers on a
// clock that moves only as they run. example/ and tests/ drive the page through it.
using System.Collections.Generic;
using System.Html.Media.Graphics;
using System.Linq;
using AngleSharp;
using AngleSharp.Dom;
using AngleSharp.Html.Dom.Events;
using AngleSharp.Html.Dom;

namespace System.Html
{
    public static class Host
    {
        public static IDocument Page;
        public static readonly Dictionary<string, object> Globals = new Dictionary<string, object>();
        private static readonly Dictionary<IElement, Element> Wrappers = new Dictionary<IElement, Element>();
        private static readonly List<Tuple<long, int, Action>> Timers = new List<Tuple<long, int, Action>>();
        private static long now;
        private static int lastTimer;

        public static void Load(string html)
        {
            Page = BrowsingContext.New(AngleSharp.Configuration.Default.WithCss()).OpenAsync(r => r.Content(html)).Result;
        }

        public static void Click(string selector, bool shift)
        {
            Page.QuerySelector(selector).Dispatch(new MouseEvent("click", bubbles: true, cancelable: true, shiftKey: shift));
        }

        public static void Type(string selector, string text)
        {
            ((IHtmlTextAreaElement)Page.QuerySelector(selector)).Value = text;
        }

        /// <summary>The JavaScript record of the page's canvas of that index.</summary>
        public static string Record(int canvas)
        {
            return string.Join("\n", ((Ctx)((CanvasElement)Wrap(Page.QuerySelectorAll("canvas").ElementAt(canvas))).GetContext("2d")).Record);
        }

        /// <summary>Runs the timers due within span milliseconds in due order, or all until none is left.</summary>
        public static void RunTimers(int? span = null)
        {
            var end = span.HasValue ? now + span.Value : long.MaxValue;
            Tuple<long, int, Action> due;
            while ((due = Timers.Where(t => t.Item1 <= end).OrderBy(t => t.Item1).ThenBy(t => t.Item2).FirstOrDefault()) != null)
            {
                Timers.Remove(due);
                now = due.Item1;
                due.Item3();
            }
            if (span.HasValue) now = end;
        }

        internal static int AddTimer(Action callback, int milliseconds)
        {
            Timers.Add(Tuple.Create(now + milliseconds, ++lastTimer, callback));
            return lastTimer;
        }

        internal static Element Wrap(IElement node)
        {
            Element element;
            if (!Wrappers.TryGetValue(node, out element))
                Wrappers[node] = element = node.LocalName == "canvas" ? new CanvasElement(node) : new Element(node);
            return element;
        }
    }
}
