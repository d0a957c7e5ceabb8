/*
 * Builds an absolutely placed box holding a text area and a Show button, and reads or writes the
 * text area's content as a list of lines. AppendTo must run before Lines is used, since it creates
 * the text area, and a click on the button calls the subclass's Show.
 */
using System;
using System.Collections.Generic;
using jQueryApi;

namespace Script.Widgets
{
    public sealed class InputListOptions
    {
        public int wd, ht;

        public InputListOptions(params object[] nameValues)
        {
            System.Script.SetFields(this, nameValues);
        }
    }

    /// <summary>
    /// A text area of lines, one a row, with a Show button that hands the edited lines on.
    /// </summary>
    public abstract class InputList
    {
        public jQueryObject DivEl;
        private jQueryObject textArea;

        public InputList AppendTo(jQueryObject parent, InputListOptions o)
        {
            DivEl = jQuery.FromHtml("<div style='position: absolute; width: " + o.wd + "px; height: " + o.ht + "px'></div>").AppendTo(parent);
            textArea = jQuery.FromHtml("<textarea style='width: 100%; height: 80%'></textarea>").AppendTo(DivEl);
            jQuery.FromHtml("<button>Show</button>").AppendTo(DivEl).Click(e => Show());
            return this;
        }

        public List<string> Lines
        {
            // Empty lines stay as empty entries, so "a\n\nb" gives three.
            get { return textArea.GetValue().Split("\n"); }
            set { textArea.Value(string.Join("\n", value)); }
        }

        protected abstract void Show();
    }
}
