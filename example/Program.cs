// The host's part: a page like the widget's host, the widget loaded on it, then the actions asked
// for. Usage: OUTDIR [click | shift-click | LINES-FILE ...]
using System;
using System.Html;
using System.IO;

Host.Load("<!DOCTYPE html><html><head></head><body><div class='wcustomhtml'><div id='Rampage'></div></div></body></html>");
var widget = Rampage.Main.TheRampage;
Host.RunTimers(1000);
Host.Globals["jQuery.ui"] = true;
Host.RunTimers();

foreach (var action in args[1..])
{
    if (action == "click" || action == "shift-click")
        Host.Click("body", action == "shift-click");
    else
    {
        Host.Type("textarea", string.Join("\n", File.ReadAllLines(action)));
        Host.Click("button", false);
    }
    Host.RunTimers();
}

Directory.CreateDirectory(args[0]);
File.WriteAllText(Path.Combine(args[0], "page.html"), Host.Page.DocumentElement.OuterHtml);
for (var i = 0; i < 3; i++)
    File.WriteAllText(Path.Combine(args[0], "canvas" + i + ".js"), Host.Record(i));
