/*
 * Plain data holder with no behaviour: one jQuery element, four double fields, an int and a list
 * of jQuery elements.
 */
using System.Collections.Generic;
using System.Html.Media.Graphics;
using jQueryApi;
using NsbMath;
using Script.Misc;
using SudoNsb;
using CanvasText = SudoNsb.CanvasText;

namespace PnxToolBox
{
    public sealed class Slice
    {
        public jQueryObject slice;
        public double degSt, degMd, degEn, span;
        public int seg;
        public List<jQueryObject> boxes;
    }
}
