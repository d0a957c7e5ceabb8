// Stand-in for the browser API's System.Html: the page's elements, document and window, handed on to
// the AngleSharp document that Host.cs loads.
using System.Html.Media.Graphics;
using AngleSharp.Dom;

namespace System.Html
{
    public class Element
    {
        internal readonly IElement Node;

        internal Element(IElement node)
        {
            Node = node;
        }
    }

    public sealed class CanvasElement : Element
    {
        private Ctx context;

        internal CanvasElement(IElement node) : base(node)
        {
        }

        /// <summary>Assigning the width, even the same one, clears the canvas and resets its context.</summary>
        public int width
        {
            get { return int.Parse(Node.GetAttribute("width") ?? "300"); }
            set
            {
                Node.SetAttribute("width", value.ToString());
                if (context != null) context.Reset();
            }
        }

        public int height
        {
            get { return int.Parse(Node.GetAttribute("height") ?? "150"); }
        }

        public object GetContext(string contextId)
        {
            return contextId == "2d" ? context ?? (context = new Ctx(this)) : null;
        }
    }

    public static class Document
    {
        public static Element Body
        {
            get { return Host.Wrap(Host.Page.Body); }
        }
    }

    public static class Window
    {
        public static int SetTimeout(Action callback, int milliseconds)
        {
            return Host.AddTimer(callback, milliseconds);
        }
    }
}

// The browser API's namespaces that the files name and use nothing of. An empty namespace does not
// reach the assembly, so each holds one internal class.
namespace System.Html.Data { internal static class Declared { } }
namespace System.Html.Media { internal static class Declared { } }
namespace System.Html.Media.SharedGraphics { internal static class Declared { } }
namespace System.Html.TextTrack { internal static class Declared { } }
namespace System.Html.Time { internal static class Declared { } }
