/*
 * Creates and loads a Rampage in the static constructor and keeps it in a static field, which
 * RampageInput.Show reads to redraw the scene.
 */
using jQueryApi;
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
using System.Html;
using System.Html.Data;
using System.Html.Media.Graphics;
using System.Html.Media.SharedGraphics;
using System.Html.TextTrack;
using System.Html.Time;
using Script.Media;
using System.Html.Media;
using Rampage;
using PnxToolBox;

namespace Rampage
{
    public static class Main
    {
        /// <summary>
        /// RampageInput reaches the live instance through this field.
        /// </summary>
        public static Rampage TheRampage;

        /// <summary>
        /// Runs before Main is first used. Load returns the same instance, so the stored value is
        /// the wheel Load has set up, with its jQuery UI setup possibly still waiting.
        /// </summary>
        static Main()
        {
            TheRampage = new Rampage().Load();
        }
    }
}
