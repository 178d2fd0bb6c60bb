/*
 * These tests run the ZT_DB_N draw method through IDrawMethod against the in-memory drawing and
 * then inspect what it leaves. They check that one coloured union carries every parameter as
 * XData, that the section outlines match hand-computed geometry, where a failure stops the
 * drawing, and what the example program prints. The drawing is static, so it is cleared before
 * each test.
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class DrawMethodTests
{
    static readonly string[] Segment = { "x=100", "y=50", "z=10", "北偏角=0.5", "DBH1=10", "DBH2=3", "DBH3=1", "DBL1=10", "DBL2=20", "DBL3=8",
        "DBW1=2", "DBW2=4", "DBW3=6", "P=0", "a=30", "b=45", "color=Red" };

    /// <summary>
    /// xUnit builds a new instance for each test, so this clears the shared static drawing before
    /// every test.
    /// </summary>
    public DrawMethodTests() => CCreateObject.Drawing.Clear();

    /// <summary>
    /// Every entry except colour is parsed as a number, which matches the d dictionary the host
    /// would pass.
    /// </summary>
    static Dictionary<string, double> Numbers() =>
        Segment.Select(p => p.Split('=')).Where(p => p[0] != "color").ToDictionary(p => p[0], p => double.Parse(p[1]));

    static void Draw(string color, Dictionary<string, double> d)
    {
        IDrawMethod method = new DrawMethod_ZT_DB_N.DrawMethod_ZT_DB_N();
        var (zhuangType, drawFun) = method.DrawMethod();
        Assert.Equal(new[] { "ZT_DB_N" }, zhuangType);
        drawFun(new Dictionary<string, string> { ["color"] = color }, d, new List<ulong>());
    }

    [Fact]
    public void DrawingLeavesOneTaggedColouredSolid()
    {
        // The hex code is expected to become (10, 20, 30), since 0x0A = 10, 0x14 = 20 and 0x1E =
        // 30.
        Draw("#0A141E", Numbers());
        var solid = Assert.Single(CCreateObject.Drawing.Values);
        Assert.Equal("union", solid.Kind);
        Assert.Equal((10, 20, 30), solid.Color);
        Assert.Equal("#0A141E", solid.XData["color"]);
        // Every numeric key plus "color" is stored on the solid, and the numbers are stored as
        // text, as the next check shows.
        Assert.Equal(Numbers().Keys.Concat(new[] { "color" }).OrderBy(k => k), solid.XData.Keys.OrderBy(k => k));
        Assert.Equal("0.5", solid.XData["北偏角"]);
    }

    [Fact]
    public void SectionsFollowTheSegmentsRules()
    {
        Draw("Red", Numbers());
        var solid = CCreateObject.Drawing.Values.Single();
        // Sections are the outlines inside each loft. Distinct drops outlines shared by
        // neighbouring lofts and keeps them in first-seen order, which leaves three.
        var sections = solid.Parts.SelectMany(loft => loft.Parts).Distinct().ToArray();
        // a = 30°: DBLx = 8·0.5·0.5 = 2, DBLx2 = 4; skewed widths 8 and 12, mean 10; b = 45° lowers DBH1 = 10 by 2 and 4.
        var expected = new[] { (y: 30.0, width: 8.0, top: 13.0, bottom: 10.0), (32, 10, 11, 8), (34, 12, 9, 8) };
        Assert.Equal(3, sections.Length);
        for (var i = 0; i < 3; i++)
        {
            var p = sections[i].Points;
            // Each section lies in one plane of constant Y, and the sections step by DBLx = 2.
            Assert.All(p, q => Assert.Equal(expected[i].y, q.Y, 9));
            // Points 1 and 2 are taken as the bottom corners, so their X gap is the section width,
            // and point 0 gives the top height.
            Assert.Equal(expected[i].width, p[2].X - p[1].X, 9);
            Assert.Equal(expected[i].top, p[0].Z, 9);
            Assert.Equal(expected[i].bottom, p[1].Z, 9);
        }
        // The final turn adds the north angle 0.5 and a = 30° (π/6), then subtracts a quarter
        // turn.
        Assert.Equal(0.5 + Math.PI / 6 - Math.PI / 2, solid.Turn, 9);
        Assert.Equal(new Point(100, 50, 10), solid.Placement);
    }

    [Fact]
    public void MissingKeyThrowsBeforeAnythingIsDrawn()
    {
        var d = Numbers();
        d.Remove("DBW3");
        Assert.Throws<KeyNotFoundException>(() => Draw("Red", d));
        // The drawing is still empty, which shows the missing key is read before any object is
        // created.
        Assert.Empty(CCreateObject.Drawing);
    }

    [Fact]
    public void UnknownColourThrowsAfterTheSolidExists()
    {
        Assert.ThrowsAny<Exception>(() => Draw("NoSuchColour", Numbers()));
        // The union exists but has no colour, so the colour is applied after the solid is built.
        Assert.Null(Assert.Single(CCreateObject.Drawing.Values).Color);
    }

    [Fact]
    public void ExampleDrawsNamedTypesOnly()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        // "ZT_X" is not handled, so only the message is printed and nothing is drawn; that is why
        // Single holds after the second call.
        Program.Main(new[] { "ZT_X" });
        Program.Main(new[] { "ZT_DB_N" }.Concat(Segment).ToArray());
        Assert.StartsWith("No draw method handles ZT_X.", output.ToString());
        Assert.Equal("Red", CCreateObject.Drawing.Values.Single().XData["color"]);
        // "points (" comes from the Point text of outlines printed among the union's nested parts.
        Assert.Contains("points (", output.ToString());
    }
}
