/*
 * Draws a sky and a rainbow on the Wheel contexts Ctx0 and Ctx1, then writes numbered lines of
 * text along concentric arcs on Ctx2. Load adds the page CSS and waits for jQuery UI. It then sets
 * the radii, draws, writes the test lines and attaches a RampageInput, whose Show redraws
 * everything through Main.TheRampage. Write retries with smaller fonts until the text fits in six
 * arcs. Shift-clicking the page switches between two rainbow styles.
 */
using jQueryApi;
using jQueryApi.UI;
using NsbMath;
using Pb;
using Pb.Shapes;
using Script.Animation;
using Script.AppleDevice;
using Script.Util;
using Script.Web;
using Script.Web.Controls;
using Script.Web.Forms;
using Script.Widgets;
using Script.Widgets.Dragging;
using Script.Widgets.Link;
using Script.Widgets.Sidebar;
using Script.Widgets.Slider;
using Script.Widgets.WheelMenu;
using Script.Wos;
using Script.Wos.Export;
using Script.Wos.Import;
using Script.Xbl;
using Script.Xbl.Xml;
using Script.Xbl.Zip;
using Script.Xml;
using Script.Xos;
using Script.Xos.Sheets;
using Script.Xud;
using Script.Xud.Xlib;
using Script.Xud.Wdgx;
using SudoNsb;
using System;
using System.Collections.Generic;
using System.Html;
using System.Html.Data;
using System.Html.Media.Graphics;
using System.Html.Media.SharedGraphics;
using System.Html.TextTrack;
using System.Html.Time;
using Script.Media;
using System.Html.Media;
using PnxToolBox;


namespace Rampage
{
    public class Rampage : Wheel
    {
        /// <summary>
        /// Load replaces %wd% and %ht% with MainWidth and MainHeight, so each sized box is 960 by
        /// 960 pixels; only #Rampage hides its overflow.
        /// </summary>
        private const string Css = @"
body { background-color: transparent !important; }
#footer-wrap { background-color: transparent !important; }
.wcustomhtml { overflow: visible !important; }
button {
    padding: 10px 14px;
    background-color: #67A4C7;
    font-size: 14px;
    color: #FFF;
    border: none;
    opacity: 0.8;
    -webkit-border-radius: 5px;
    -moz-border-radius: 5px;
    border-radius: 5px;
}
button:hover {
    opacity: 1;
}
#RaCenter {
    position: relative;
    width: 100%;
    overflow: visible;
}
#RaOuter {
    position: relative;
    width: %wd%px;
    height: %ht%px;
    margin: 0 auto;
    border: none;
    overflow: visible;
}
#Rampage {
    position: relative;
    margin: 0 auto;
    width: %wd%px;
    height: %ht%px;
    border: none;
    overflow: hidden;
    /*border: 1px dotted rgba(0,0,0,.15);*/
}
#Canvas {
    opacity: 0.8;
}
#RainbowText {
    position: absolute;
    top: 0;
    left: 0;
    width: %wd%px;
    height: %ht%px;
}
.RainbowDiv {
    position: absolute;
    display: block;
    top: 0;
    left: 0;
    right: 0;
    bottom: 0;
    display: block;
    /*border: 1px dotted blue;*/
    text-align: center;
}
.RainbowDiv div {
    position: relative;
    display: inline;
    top: 0;
    padding: 0;
    margin: 0 auto;
    color: black;
    font-family: 'Georgia','Open Sans', sans-serif;
    font-size: 14px;
    white-space: nowrap;
    overflow: visible;
    border: 1px dotted green;
}
";

        public Rampage Load()
        {
            MyCss.AddStyleOnce(typeof(Rampage).FullName, Css.Replace("%wd%", MainWidth.ToString()).Replace("%ht%", MainHeight.ToString()));

            // The first callback runs only once the second returns true, so the Position call
            // below, which needs jQuery UI, never runs before jQuery.ui exists.
            Snsb.WaitOn(() =>
            { // Init the objects that we need for functioning
                Blur = 20;
                // Blur and InnerRadius must be set before the drawing calls read them; with
                // InnerRadius 150 inside Radius, LineHeight is 150 / 6 = 25, the same step as the
                // rainbow stripes.
                InnerRadius = Radius - 150;
                LineHeight = (Radius - InnerRadius) / 6;
                DrawPonyRainbow();
                Write(TestLines);

                // A 300 by 200 input list seeded with TestLines, centred horizontally with its top
                // 300 pixels below the top of OuterEl.
                Input = (RampageInput)new RampageInput().AppendTo(OuterEl, new InputListOptions("wd", 300, "ht", 200));
                Input.Lines = TestLines;
                Input.DivEl.Position(new PositionOptions("my", "center top", "at", "center top+300", "of", OuterEl));
            },
            () =>
            {
                // Emits the raw expression jQuery.ui, which stays falsy until the jQuery UI plugin
                // is present.
                return (bool)System.Script.Literal("jQuery.ui");
            });

            // Starts true because setup draws the pony rainbow first, so the first shift-click
            // switches to DrawTrueRainbow; each shift-click redraw writes TestLines again.
            bool pony = true;
            jQuery.FromObject(Document.Body).Click((jQueryEvent e) =>
            {
                if (e.ShiftKey)
                {
                    ClearCanvas();
                    if (pony)
                    {
                        DrawTrueRainbow();
                    }
                    else
                    {
                        DrawPonyRainbow();
                    }
                    Write(TestLines);
                    pony = !pony;
                }
            });

            return this;
        }

        public const int MainWidth = 960;
        public const int MainHeight = 960;
        public RampageInput Input;
        private static readonly List<string> Txts = new List<string>(new[] {
            "The quick red fox jumps over the lazy brown dog. Over the clover is the end of the rainbow now.",
            "The quick red fox jumps over the lazy brown dog. Over the clover is the end of the rainbow. Pie in the sky is red and green on tuesday. Oh give me a home where the buffalo roam and the deer and the antelope play and seldom is heard a discouraging word.",
            "The quick red fox jumpes over the lazy brown dog. Over the clover is the end of the rainbow. Pie in the sky is red and green on tuesday. Oh give me a home where it roams.",
            "Hello there",
        });

        /// <summary>
        /// Four copies of a five-line group of 48, 46, 43, 116 and 11 characters, 1056 characters
        /// in all, which is over Write's 1000-character threshold.
        /// </summary>
        private static readonly List<string> TestLines = new List<string>(new[] {
            "The quick red fox jumps over the lazy brown dog.",
            "Over the clover is the end of the rainbow now.",
            "Pie in the sky is red and green on tuesday.",
            "Oh give me a home where the buffalo roam and the deer and the antelope play and seldom is heard a discouraging word.", 
            "Hello there",
            "The quick red fox jumps over the lazy brown dog.",
            "Over the clover is the end of the rainbow now.",
            "Pie in the sky is red and green on tuesday.",
            "Oh give me a home where the buffalo roam and the deer and the antelope play and seldom is heard a discouraging word.", 
            "Hello there",
            "The quick red fox jumps over the lazy brown dog.",
            "Over the clover is the end of the rainbow now.",
            "Pie in the sky is red and green on tuesday.",
            "Oh give me a home where the buffalo roam and the deer and the antelope play and seldom is heard a discouraging word.", 
            "Hello there",
            "The quick red fox jumps over the lazy brown dog.",
            "Over the clover is the end of the rainbow now.",
            "Pie in the sky is red and green on tuesday.",
            "Oh give me a home where the buffalo roam and the deer and the antelope play and seldom is heard a discouraging word.", 
            "Hello there",
        });

        /// <summary>
        /// Each attempt draws every line on arcs moving inward one lineHeight per arc, at most six
        /// arcs; if words are left over, the whole write is retried one pixel smaller.
        /// </summary>
        public void Write(List<string> lines)
        {
            int fontSize = 16;
            int lineHeight = 20;
            int charCount = 0;
            bool someLeft = false;

            // Each attempt clears the text canvas first, because text from the previous, larger
            // attempt would otherwise stay on it; the rainbow the caller drew stays.
            var tryOne = new Action( () =>
            {
                Ctx2.clearRect(0, 0, Width, Height);

                charCount = 0;
                foreach (var line in lines)
                {
                    charCount += line.Length;
                }

                // Can only apply on the first attempt, since fontSize is 16 only then; TestLines'
                // 1056 characters give attempts at 15, 14, 13, 12 and 11 pixels.
                if (charCount > 1000 && fontSize > 15)
                {
                    fontSize = 15;
                    lineHeight = 19;
                }

                someLeft = false;

                // The first arc sits one Blur and one font size inside Radius; ato's radius and
                // line counter carry over between lines, so the next line continues on the current
                // arc.
                int radius = Radius - Blur - fontSize;
                TextArcOptions ato = new TextArcOptions(
                    "cx", Cx, "cy", Cy, "radius", radius, "angle", 180,
                    "fontFamily", @"Georgia", "fontSize", fontSize,
                    "lineHeight", lineHeight, "textColor", @"white", "backColor", @"rgba(0,0,0,.75)",
                    "shadowColor", "black", "pad", 0.5
                );

                int i = 0;
                foreach (var line in lines)
                {
                    // Lines not ending in . ! ? : or ; get a full stop; Trim removes the added
                    // spaces, so "Hello there" becomes the words "Hello" and "there.".
                    var endsInPunctuation = ".!?:;".IndexOf(line.CharAt(line.Length - 1)) >= 0;
                    var text = line + (!endsInPunctuation ? ".  " : "  ");

                    var spl = text.Trim().Split(" ");
                    var max = spl.Count;
                    var loc = 0;
                    ato.prefix = ++i + "";
                    // Each pass draws the remaining words that fit and advances loc by the
                    // returned count; once six arcs are used, later lines are not drawn.
                    while (ato.line < 6)
                    {
                        var list = spl.Extract(loc);
                        loc += CanvasText.DrawTextAlongArc(list, Ctx2, ato);

                        if (loc >= max)
                            break;

                        ato.radius -= ato.lineHeight;
                        ato.line += 1;
                        if (ato.line >= 6) someLeft = true; // truncated line
                    }
                }

                Inform.Debug("Total chars {0}, font-size {1}", charCount, fontSize);

                // After the 11-pixel attempt fontSize becomes 10, and loop then stops retrying
                // even if text was cut off.
                fontSize--;
                lineHeight--;

            });

            // Declared first so the lambda assigned next can call itself; a retry happens only
            // when text was cut off and fontSize is still above 10.
            Action loop = () => { };
            loop = () =>
            {
                Snsb.Defer(() =>
                {
                    tryOne();
                    if (someLeft && fontSize > 10)
                        loop();
                });
            };

            loop();
        }

        private static readonly List<jQueryObject> Divs = new List<jQueryObject>();
        private static readonly List<double> Fx = new List<double>(new[] { 0.95, 0.95, 0.95, 0.95, 0.95, 0.95 });
        private static readonly List<string> TxColors = new List<string>(new[] { "black", "black", "black", "black", "black", "black" });

        /// <summary>
        /// Stripe colours from outermost to innermost; white, the seventh, fills the half-disc
        /// inside the six bands.
        /// </summary>
        public static List<string> Colors = new List<string>(new[] { "red", "orange", "yellow", "LawnGreen", "DeepSkyBlue", "DarkViolet", "white" });

        public Rampage(): base(jQuery.Select("#Rampage"), "Ra", MainWidth, MainHeight)
        {
        }

        /// <summary>
        /// Hides the base method only to return this, so calls can chain as in RampageInput.Show.
        /// </summary>
        public Rampage ClearCanvas()
        {
            base.ClearCanvas();

            return this;
        }

        /// <summary>
        /// One radial gradient about (480, 480) runs from white at Radius - Blur inward to white at
        /// InnerRadius - Blur; outside those circles it keeps its white end colour.
        /// </summary>
        public void DrawTrueRainbow()
        {
            Ctx c = Ctx1;
            int width = MainWidth;
            int height = width / 2;
            c.clearRect(0, 0, width, height);
            var hsla = new Func<double, double, double, double, string>((h, s, l, a) => "hsla(" + h + "," + s + "%," + l + "%," + a + ")");
            var x = width / 2;
            var y = height;
            var r1 = Radius - Blur;
            var r0 = InnerRadius - Blur;
            var g = c.createRadialGradient(x, y, r1, x, y, r0);
            var n = 7;

            g.addColorStop(0, "white");
            // Stop i sits at i/7 with hue 360(i/7)² and alpha 1.5·sin(πi/7): i = 0 gives hue 0 and
            // alpha 0, i = 3 gives hue 66 and alpha 1.46 (clamped to 1), i = 6 gives hue 264 and
            // alpha 0.65.
            for (var i = 0.0; i < n; i++)
            {
                var em = i / n;
                var deg = (int)Math.Floor(360 * em * em);
                var pc = Math.Sin(Math.PI * em) * 1.5;
                g.addColorStop(em + 0.001, hsla(deg, 100, 50, pc));
            }
            g.addColorStop(1, "white");
            c.fillStyle = g;

            c.fillRect(0, 0, width, height);
        }

        public Rampage DrawPonyRainbow()
        {
            const string topStop = "#87CEEB";
            const string botStop = "#87CEFA";
            const string donutStop = "#00BFFF";

            { // Draw top sky
                Ctx0.beginPath();
                var grad2 = Ctx0.createRadialGradient(Cx, Cy, 0, Cx, Cy, Radius);
                grad2.addColorStop(0, donutStop);
                grad2.addColorStop(0.33, topStop);
                grad2.addColorStop(0.66, botStop);
                grad2.addColorStop(1, @"white");

                Ctx0.shadowBlur = Blur;
                Ctx0.fillStyle = grad2;
                Ctx0.fillRect(0, 0, Width, Height / 2);
            }

            { // Draw bottom sky
                Ctx0.beginPath();
                var grad2 = Ctx0.createRadialGradient(Cx, Cy, 0, Cx, Cy, Radius);
                grad2.addColorStop(0, @"#600");
                grad2.addColorStop(1, @"white");
                Ctx0.shadowBlur = Blur;
                Ctx0.fillStyle = grad2;
                Ctx0.fillRect(0, Cy, Width, Height / 2);
            }

            { // Draw rainbow
                Ctx rc = Ctx1;

                double stripeRadius = Radius - Blur;
                rc.shadowOffsetX = 0;
                rc.shadowOffsetY = -3;

                // Each colour fills a whole upper half-disc 25 pixels smaller than the previous
                // one and painted over it, so a 25-pixel band of each stays visible.
                foreach(var color in Colors)
                {
                    // Red gets a centred 10-pixel glow, while the inner stripes cast their own
                    // colour 4 pixels upward, softening the edge with the stripe above.
                    if (color == "red")
                    {
                        rc.shadowOffsetY = 0;
                        rc.shadowBlur = 10;
                    }
                    else
                    {
                        rc.shadowOffsetY = -4;
                        rc.shadowBlur = Blur;
                    }
                    rc.lineWidth = 1;
                    rc.fillStyle = color;
                    rc.moveTo(Cx, Cy);
                    rc.beginPath();
                    rc.shadowColor = color;
                    rc.arc(Cx, Cy, stripeRadius, Trig.ToRadians(180), Trig.ToRadians(0));
                    rc.fill();

                    stripeRadius -= (Radius - InnerRadius) / 6;
                }

                // Draw bottom of rainbow
                rc.beginPath();
                var g = rc.createRadialGradient(Cx, Cy, 0, Cx, Cy, Radius);
                g.addColorStop(0, @"orange");
                g.addColorStop(1, @"transparent");
                rc.shadowBlur = Blur;
                rc.fillStyle = g;
                rc.arc(Cx, Cy, InnerRadius-Blur, Trig.ToRadians(180), Trig.ToRadians(0));
                rc.fill();

                // The clip limits the clear to the half-disc just filled, so its inside is emptied
                // again and only its blurred white shadow outside the path stays as a soft inner
                // edge.
                rc.clip();
                rc.clearRect(0, 0, rc.canvas.width, rc.canvas.height / 2);
            }
            return this;
        }
    }

    public class RampageInput: InputList
    {
        /// <summary>
        /// Redraws the full pony scene and writes this list's current Lines, reaching the wheel
        /// through Main.TheRampage.
        /// </summary>
        protected override void Show()
        {
            Main.TheRampage.ClearCanvas().DrawPonyRainbow().Write(Lines);
        }
    }
}
