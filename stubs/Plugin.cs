// Stand-in for the CAD's plug-in API, which can't be had here: an in-memory drawing in place of a
// CAD drawing, with only the members that the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mrx.Plugin
{
    public struct Point
    {
        public double X, Y, Z;
        public Point(double x, double y, double z) { X = x; Y = y; Z = z; }
        public override string ToString() => $"({X:0.###}, {Y:0.###}, {Z:0.###})";
    }

    /// <summary>An outline, lofted solid or union: points and parts are in its own frame, which is
    /// turned by Turn radians about Z and then placed at Placement.</summary>
    public class DrawingObject
    {
        public ulong Id;
        public string Kind;
        public Point[] Points = new Point[0];
        public DrawingObject[] Parts = new DrawingObject[0];
        public double Turn;
        public Point Placement;
        public Dictionary<string, string> XData = new Dictionary<string, string>();
        public (int R, int G, int B)? Color;
    }

    public static class CCreateObject
    {
        public static readonly Dictionary<ulong, DrawingObject> Drawing = new Dictionary<ulong, DrawingObject>();
        static ulong lastId;

        static unsafe T[] Read<T>(ref T first, int count) where T : unmanaged
        {
            var items = new T[count];
            fixed (T* p = &first) for (var i = 0; i < count; i++) items[i] = p[i];
            return items;
        }

        static ulong Add(DrawingObject o) { o.Id = ++lastId; Drawing[o.Id] = o; return o.Id; }

        public static ulong CreatePline(ref Point first, int count, bool closed) =>
            Add(new DrawingObject { Kind = closed ? "closed outline" : "outline", Points = Read(ref first, count) });

        static DrawingObject[] Objects(ref ulong first, int count) => Read(ref first, count).Select(id => Drawing[id]).ToArray();

        public static ulong LoftSolid(ref ulong first, int count) =>
            Add(new DrawingObject { Kind = "lofted solid", Parts = Objects(ref first, count) });

        public static ulong BoolUnion(ref ulong first, int count)
        {
            var parts = Objects(ref first, count);
            foreach (var part in parts) Drawing.Remove(part.Id);
            return Add(new DrawingObject { Kind = "union", Parts = parts });
        }

        public static void ObjectDelete(ulong id) => Drawing.Remove(id);

        public static void ObjectTransform_Z(ulong id, double angle)
        {
            var o = Drawing[id];
            var p = o.Placement;
            o.Turn += angle;
            o.Placement = new Point(p.X * Math.Cos(angle) - p.Y * Math.Sin(angle), p.X * Math.Sin(angle) + p.Y * Math.Cos(angle), p.Z);
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            var o = Drawing[id];
            o.Placement = new Point(o.Placement.X + to.X - from.X, o.Placement.Y + to.Y - from.Y, o.Placement.Z + to.Z - from.Z);
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value) => CCreateObject.Drawing[id].XData[key] = value;

        public static void SetObjectColor(ulong id, int r, int g, int b) => CCreateObject.Drawing[id].Color = (r, g, b);
    }
}
