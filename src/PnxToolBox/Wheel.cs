using System;
using System.Html;
using System.Html.Media.Graphics;
using jQueryApi;

namespace PnxToolBox
{
    /// <summary>
    /// A drawing area of three stacked canvases, the sky, the rainbow and the text, inside a
    /// centred outer box.
    /// </summary>
    public class Wheel
    {
        public jQueryObject OuterEl;
        public int Width, Height, Cx, Cy, Radius;
        public int Blur, InnerRadius, LineHeight;
        public Ctx Ctx0, Ctx1, Ctx2;

        public Wheel(jQueryObject el, string prefix, int width, int height)
        {
            Width = width;
            Height = height;
            Cx = width / 2;
            Cy = height / 2;
            Radius = Math.Min(width, height) / 2;
            el.Wrap("<div id='" + prefix + "Center'><div id='" + prefix + "Outer'></div></div>");
            OuterEl = el.Parent();
            Ctx0 = AddCanvas(el);
            Ctx1 = AddCanvas(el);
            Ctx2 = AddCanvas(el);
        }

        private Ctx AddCanvas(jQueryObject el)
        {
            var canvas = jQuery.FromHtml("<canvas width='" + Width + "' height='" + Height + "' style='position: absolute; left: 0; top: 0'></canvas>").AppendTo(el);
            return (Ctx)((CanvasElement)canvas.GetElement(0)).GetContext("2d");
        }

        /// <summary>
        /// Assigning a canvas's width clears it and resets its context, the clip included.
        /// </summary>
        public Wheel ClearCanvas()
        {
            Ctx0.canvas.width = Width;
            Ctx1.canvas.width = Width;
            Ctx2.canvas.width = Width;
            return this;
        }
    }
}
