/*
 * Small page helpers that share no state: a zero-delay timer to run a call later, polling until a
 * condition holds, a style block added to the head once per name, and debug text sent to the
 * console.
 */
using System;
using System.Collections.Generic;
using System.Html;
using jQueryApi;

namespace SudoNsb
{
    public static class Snsb
    {
        public static void Defer(Action fn)
        {
            Window.SetTimeout(fn, 0);
        }

        /// <summary>
        /// Runs fn as soon as ready() says so, checking again every 100 ms.
        /// </summary>
        public static void WaitOn(Action fn, Func<bool> ready)
        {
            // Ready is checked first, so fn runs at once when it already holds; otherwise polling
            // goes on with no limit.
            if (ready())
                fn();
            else
                Window.SetTimeout(() => WaitOn(fn, ready), 100);
        }
    }

    public static class MyCss
    {
        private static readonly List<string> Added = new List<string>();

        public static void AddStyleOnce(string name, string css)
        {
            if (Added.Contains(name))
                return;
            Added.Add(name);
            jQuery.FromHtml("<style>" + css + "</style>").AppendTo(jQuery.Select("head"));
        }
    }

    public static class Inform
    {
        public static void Debug(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }
}
