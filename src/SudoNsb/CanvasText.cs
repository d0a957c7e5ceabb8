using System;
using System.Collections.Generic;
using System.Html.Media.Graphics;
using NsbMath;

namespace SudoNsb
{
    public sealed class TextArcOptions
    {
        public double cx, cy, radius, angle, lineHeight, pad;
        public int fontSize, line;
        public string fontFamily, textColor, backColor, shadowColor, prefix = "";

        /// <summary>
        /// The angle, in radians, where the next call goes on; null starts it again at angle.
        /// </summary>
        public double? place;

        public TextArcOptions(params object[] nameValues)
        {
            System.Script.SetFields(this, nameValues);
        }
    }

    public static class CanvasText
    {
        /// <summary>
        /// Draws the words glyph by glyph along the circle, clockwise over the top from the place
        /// where the last call stopped, or from angle, to the right end of the horizon. A non-empty
        /// prefix goes first and is then emptied. Returns how many words it placed: it stops at the
        /// first word that does not fit.
        /// </summary>
        public static int DrawTextAlongArc(List<string> words, Ctx ctx, TextArcOptions o)
        {
            ctx.save();
            ctx.font = o.fontSize + "px " + o.fontFamily;
            var items = new List<string>(words);
            var hasPrefix = !string.IsNullOrEmpty(o.prefix);
            if (hasPrefix)
                items.Insert(0, o.prefix);

            double from = o.place ?? Trig.ToRadians(o.angle), at = from, end = Trig.ToRadians(360);
            var glyphs = new List<KeyValuePair<string, double>>();
            var placed = 0;
            foreach (var word in items)
            {
                var next = at;
                var wordGlyphs = new List<KeyValuePair<string, double>>();
                foreach (var ch in word)
                {
                    wordGlyphs.Add(new KeyValuePair<string, double>(ch.ToString(), next));
                    next += (ctx.measureText(ch.ToString()).width + o.pad) / o.radius;
                }
                if (next > end)
                    break;
                glyphs.AddRange(wordGlyphs);
                at = next + (ctx.measureText(" ").width + o.pad) / o.radius;
                placed++;
            }

            if (placed > 0)
            { // The band behind the placed text
                ctx.beginPath();
                ctx.arc(o.cx, o.cy, o.radius, from, at);
                ctx.lineWidth = o.lineHeight;
                ctx.strokeStyle = o.backColor;
                ctx.stroke();
            }
            ctx.fillStyle = o.textColor;
            ctx.shadowColor = o.shadowColor;
            ctx.shadowBlur = 3;
            ctx.textBaseline = "middle";
            foreach (var glyph in glyphs)
            {
                ctx.save();
                ctx.translate(o.cx + o.radius * Math.Cos(glyph.Value), o.cy + o.radius * Math.Sin(glyph.Value));
                ctx.rotate(glyph.Value + Math.PI / 2);
                ctx.fillText(glyph.Key, 0, 0);
                ctx.restore();
            }
            ctx.restore();

            if (hasPrefix && placed > 0)
            {
                o.prefix = "";
                placed--;
            }
            o.place = placed == words.Count ? at : (double?)null;
            return placed;
        }
    }
}
