// Stand-in for the renderer behind the browser API's canvas 2D context: it draws nothing, but
// records each call and property assignment in order as a line of JavaScript on `ctx`, so that a
// record can be replayed on a real canvas.
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace System.Html.Media.Graphics
{
    public sealed class Ctx
    {
        public readonly List<string> Record = new List<string>();
        public readonly CanvasElement canvas;
        private string currentFont = "10px sans-serif";
        private readonly Stack<string> savedFonts = new Stack<string>();
        private int gradients;

        internal Ctx(CanvasElement canvas)
        {
            this.canvas = canvas;
        }

        internal void Reset()
        {
            Record.Clear();
            currentFont = "10px sans-serif";
            savedFonts.Clear();
        }

        public object fillStyle { set { Assign(value); } }
        public object strokeStyle { set { Assign(value); } }
        public string shadowColor { set { Assign(value); } }
        public double shadowBlur { set { Assign(value); } }
        public double shadowOffsetX { set { Assign(value); } }
        public double shadowOffsetY { set { Assign(value); } }
        public double lineWidth { set { Assign(value); } }
        public string textBaseline { set { Assign(value); } }

        public string font { set { Assign(currentFont = value); } }

        public void save() { savedFonts.Push(currentFont); Call("save"); }
        /// <summary>
        /// Only the font comes back here; a real restore also brings back styles, transform and
        /// clip.
        /// </summary>
        public void restore() { if (savedFonts.Count > 0) currentFont = savedFonts.Pop(); Call("restore"); }
        public void beginPath() { Call("beginPath"); }
        public void fill() { Call("fill"); }
        public void stroke() { Call("stroke"); }
        public void clip() { Call("clip"); }
        public void moveTo(double x, double y) { Call("moveTo", x, y); }
        public void arc(double x, double y, double radius, double startAngle, double endAngle) { Call("arc", x, y, radius, startAngle, endAngle); }
        public void fillRect(double x, double y, double w, double h) { Call("fillRect", x, y, w, h); }
        public void translate(double x, double y) { Call("translate", x, y); }
        public void rotate(double angle) { Call("rotate", angle); }
        public void fillText(string text, double x, double y) { Call("fillText", text, x, y); }

        public void clearRect(double x, double y, double w, double h)
        {
            // A clearRect covering the whole canvas empties the record, which also drops earlier
            // style, transform and clip settings; on a real canvas it clears only pixels, and
            // those settings stay in force.
            if (x <= 0 && y <= 0 && x + w >= canvas.width && y + h >= canvas.height)
                Record.Clear();
            else
                Call("clearRect", x, y, w, h);
        }

        public CanvasGradient createRadialGradient(double x0, double y0, double r0, double x1, double y1, double r1)
        {
            var gradient = new CanvasGradient(this, "g" + ++gradients);
            Record.Add("var " + gradient.Name + " = " + Line("ctx.createRadialGradient", x0, y0, r0, x1, y1, r1));
            return gradient;
        }

        /// <summary>Each character is half the current font's pixel size wide.</summary>
        public TextMetrics measureText(string text)
        {
            // Only the number before "px" is read; unlike a real canvas, the family and the glyphs
            // do not change the width.
            var size = double.Parse(currentFont.Substring(0, currentFont.IndexOf("px")), CultureInfo.InvariantCulture);
            return new TextMetrics { width = text.Length * size * 0.5 };
        }

        private void Call(string name, params object[] args)
        {
            Record.Add(Line("ctx." + name, args));
        }

        private void Assign(object value, [CallerMemberName] string name = null)
        {
            Record.Add("ctx." + name + " = " + Js(value) + ";");
        }

        internal static string Line(string callee, params object[] args)
        {
            return callee + "(" + string.Join(", ", Array.ConvertAll(args, Js)) + ");";
        }

        private static string Js(object value)
        {
            var text = value as string;
            if (text != null) return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            var gradient = value as CanvasGradient;
            return gradient != null ? gradient.Name : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    public sealed class CanvasGradient
    {
        internal readonly string Name;
        private readonly Ctx ctx;

        internal CanvasGradient(Ctx ctx, string name)
        {
            this.ctx = ctx;
            Name = name;
        }

        public void addColorStop(double offset, string color)
        {
            ctx.Record.Add(Ctx.Line(Name + ".addColorStop", offset, color));
        }
    }

    public sealed class TextMetrics
    {
        public double width;
    }
}
