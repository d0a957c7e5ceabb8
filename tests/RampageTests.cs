/*
 * Loads the widget into the host page once for the test class, keeping snapshots from before and
 * after jQuery UI appears, then checks the markup and the three canvases' recorded calls. Helpers
 * pull the drawn glyphs and the font sizes out of a record, and Show types text, clicks the button
 * and runs every timer. Host is static, so clicks and Show in one test change the page the others
 * see; checks on the loaded state read the fixture's snapshots.
 */
using System;
using System.Collections.Generic;
using System.Html;
using System.Html.Media.Graphics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using jQueryApi;
using SudoNsb;
using Xunit;

/// <summary>The host's page with the widget loaded once, as the example joins them.</summary>
public sealed class LoadedPage
{
    public readonly string BeforeUi, Html;
    public readonly string[] Records;
    public readonly List<string> Lines;

    public LoadedPage()
    {
        Host.Load("<html><head></head><body><div id='Rampage'></div></body></html>");
        Assert.NotNull(Rampage.Main.TheRampage);
        Host.RunTimers(1000);
        // Taken after a second of timers while the jQuery.ui global is missing, so it shows the
        // widget waiting; the call without a span below then runs timers until none is left.
        BeforeUi = Host.Page.DocumentElement.OuterHtml + Host.Record(0) + Host.Record(1) + Host.Record(2);
        Host.Globals["jQuery.ui"] = true;
        Host.RunTimers();
        Html = Host.Page.DocumentElement.OuterHtml;
        Records = new[] { Host.Record(0), Host.Record(1), Host.Record(2) };
        Lines = Rampage.Main.TheRampage.Input.Lines;
    }
}

public class RampageTests : IClassFixture<LoadedPage>
{
    private readonly LoadedPage page;

    public RampageTests(LoadedPage page)
    {
        this.page = page;
    }

    /// <summary>
    /// Each glyph is drawn at 0, 0 after a translate, and spaces are never drawn, so the words come
    /// out run together, as in "1Thequick".
    /// </summary>
    private static string Glyphs(string record) => string.Concat(Regex.Matches(record, @"fillText\(""(.*?)"", 0, 0\)").Select(m => m.Groups[1].Value));

    /// <summary>
    /// Pixel sizes of every font assignment, in order.
    /// </summary>
    private static List<int> Fonts(string record) => Regex.Matches(record, @"font = ""(\d+)px").Select(m => int.Parse(m.Groups[1].Value)).ToList();

    private static string Show(string text)
    {
        Host.Type("textarea", text);
        Host.Click("button", false);
        Host.RunTimers();
        return Host.Record(2);
    }

    [Fact]
    public void LoadsOnceJQueryUiIsThere()
    {
        Assert.DoesNotContain("textarea", page.BeforeUi);
        Assert.DoesNotContain("ctx.", page.BeforeUi);
        Assert.Single(Regex.Matches(page.Html, "<style>"));
        Assert.Contains("width: 960px;\n    height: 960px;", page.Html);
        Assert.Matches("<div id=\"RaCenter\"><div id=\"RaOuter\"><div id=\"Rampage\">(<canvas[^>]*></canvas>){3}</div>", page.Html);
        Assert.Equal(Rampage.Rampage.Colors, Regex.Matches(page.Records[1], @"fillStyle = ""(\w+)""").Select(m => m.Groups[1].Value));
        Assert.StartsWith("1Thequickredfoxjumpsoverthelazybrowndog.2Over", Glyphs(page.Records[2]));
        Assert.All(Fonts(page.Records[2]), size => Assert.True(size <= 15));
        Assert.Equal(20, page.Lines.Count);
        Assert.Equal("Hello there", page.Lines[19]);
        Assert.Contains("left: 330px; top: 300px", page.Html);
    }

    [Fact]
    public void CartoonRainbowClearsTheInnerDiscAboveTheHorizon()
    {
        Assert.EndsWith("ctx.arc(480, 480, 310, 3.141592653589793, 0);\nctx.fill();\nctx.clip();\nctx.clearRect(0, 0, 960, 480);", page.Records[1]);
    }

    [Fact]
    public void ShowWritesTheEditedLinesOverANewScene()
    {
        var text = Show("First line\n\nThird!");
        // The empty second line still takes its number 2.
        Assert.Equal("1Firstline.23Third!", Glyphs(text));
        Assert.Equal(new[] { 16 }, Fonts(text).Distinct());
        Assert.Equal(2, Regex.Matches(Host.Record(0), "fillRect").Count);
        Assert.Equal(8, Regex.Matches(Host.Record(1), @"ctx\.fill\(\)").Count);
    }

    [Fact]
    public void TextThatOverflowsSixArcsIsWrittenWholeInASmallerFont()
    {
        var words = Enumerable.Range(100, 190).Select(i => "w" + i).ToList();
        var line = string.Join(" ", words);
        var text = Show(line);
        Assert.Equal("1" + string.Concat(words) + ".", Glyphs(text));
        Assert.True(Fonts(text).Last() < 16);

        var output = new StringWriter();
        // Inform.Debug writes with Console.WriteLine, so this captures it.
        Console.SetOut(output);
        Show(line + "\n" + line);
        // Each line has 190 four-character words and 189 spaces, 949 characters, so two lines make
        // the 1898 reported.
        Assert.StartsWith("Total chars 1898, font-size 15", output.ToString());
        // At the smallest font a line after the overflow stays off the band's six arcs too.
        Assert.Equal(6, Regex.Matches(Show(line + "\n" + line + "\nHello"), @"arc\(480, 480, (\d+)").Select(m => m.Groups[1].Value).Distinct().Count());
    }

    [Fact]
    public void ShiftClickSwitchesBetweenTheSpectralAndTheCartoonRainbow()
    {
        Host.Click("body", true);
        Host.RunTimers();
        var spectral = Host.Record(1);
        Assert.Contains(Regex.Matches(spectral, @"hsla\(\d+,100%,50%,([\d.]+)\)"), m => double.Parse(m.Groups[1].Value) > 0);
        Assert.DoesNotContain("LawnGreen", spectral);
        Assert.StartsWith("1Thequick", Glyphs(Host.Record(2)));

        Host.Click("body", false);
        Host.RunTimers();
        Assert.Equal(spectral, Host.Record(1));

        Host.Click("body", true);
        Host.RunTimers();
        Assert.Contains("LawnGreen", Host.Record(1));
    }

    [Fact]
    public void DrawTextAlongArcPlacesTheWordsThatFitAndKeepsItsPlace()
    {
        var ctx = (Ctx)((CanvasElement)jQuery.FromHtml("<canvas></canvas>").GetElement(0)).GetContext("2d");
        // Glyphs and spaces are 5 pixels wide at 10px, and the half circle is 100 pixels long.
        var o = new TextArcOptions("cx", 0, "cy", 0, "radius", 100 / Math.PI, "angle", 180, "fontFamily", "serif", "fontSize", 10, "lineHeight", 12, "pad", 0, "prefix", "7");
        // With radius 100/π, the arc from 180 to 360 degrees is 100 pixels long, and a glyph or a
        // space is 5 pixels. The prefix "7" and its space take 10, "ab " and "cd " 15 each, ending
        // at 40; everything fits, so the prefix is dropped from the count, 2 comes back and the
        // place is kept at 40.
        Assert.Equal(2, CanvasText.DrawTextAlongArc(new List<string> { "ab", "cd" }, ctx, o));
        // From 40, "efgh " reaches 65 and "ijklmnop" would end at 105, past 100, so 1 comes back
        // and, as not all the words fit, the place is cleared.
        Assert.Equal(1, CanvasText.DrawTextAlongArc(new List<string> { "efgh", "ijklmnop", "q" }, ctx, o));
        Assert.Equal(1, CanvasText.DrawTextAlongArc(new List<string> { "r" }, ctx, o));

        var record = string.Join("\n", ctx.Record);
        Assert.Equal("7abcdefghr", Glyphs(record));
        // 40 pixels on a radius of 100/π is 0.4π, so "e" sits at 1.4π, and 31.83 times its cosine
        // and sine gives -9.84 and -30.27.
        var at = Regex.Matches(record, @"translate\((\S+), (\S+)\)").Select(m => Math.Round(double.Parse(m.Groups[1].Value), 2) + "," + Math.Round(double.Parse(m.Groups[2].Value), 2)).ToList();
        Assert.Equal("-9.84,-30.27", at[5]); // "e" goes on where "7 ab cd " ended, 40 pixels in
        Assert.Equal("-31.83,0", at[9]); // "r" starts again at 180 degrees
    }
}
