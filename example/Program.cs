// Does the host program's part: hands a segment's parameters to the draw method and prints the
// stand-in drawing that it leaves.
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static class Program
{
    public static void Main(string[] args)
    {
        // Text values, such as a colour name, are collected here; the values that parse as numbers
        // go into d below.
        var s = new Dictionary<string, string>();
        var d = new Dictionary<string, double>();
        // Each argument after the first is split at its first '=' only, so any later '=' stays in
        // the value. A value that parses as an invariant-culture double goes to d, and any other
        // value goes to s. For example, "x=100" gives d["x"] = 100 and "color=Red" gives
        // s["color"] = "Red". A repeated key keeps its last value.
        foreach (var pair in args.Skip(1).Select(a => a.Split(new[] { '=' }, 2)))
            if (double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) d[pair[0]] = number;
            else s[pair[0]] = pair[1];
        IDrawMethod method = new DrawMethod_ZT_DB_N.DrawMethod_ZT_DB_N();
        var (zhuangType, drawFun) = method.DrawMethod();
        // args[0] names the segment type, and only a type listed by the draw method is drawn.
        if (!zhuangType.Contains(args[0]))
        {
            Console.WriteLine($"No draw method handles {args[0]}.");
            return;
        }
        // The draw function leaves its objects in the static CCreateObject.Drawing, which is then
        // printed.
        drawFun(s, d, new List<ulong>());
        foreach (var o in CCreateObject.Drawing.Values) Print(o, "");
    }

    /// <summary>
    /// Prints one object, then its XData and points, then recurses into its parts, indenting two
    /// more spaces at each level.
    /// </summary>
    static void Print(DrawingObject o, string indent)
    {
        Console.WriteLine($"{indent}{o.Id}: {o.Kind}, turn {o.Turn:0.###} rad, at {o.Placement}, colour {o.Color}");
        foreach (var x in o.XData) Console.WriteLine($"{indent}  {x.Key} = {x.Value}");
        if (o.Points.Length > 0) Console.WriteLine($"{indent}  points {string.Join(" ", o.Points)}");
        foreach (var part in o.Parts) Print(part, indent + "  ");
    }
}
