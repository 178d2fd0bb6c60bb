/*
 * Builds a 3D solid for the "ZT_DB_N" type from a parameter dictionary. The lambda turns the
 * dimensions in d into three four-corner sections placed along Y, lofts the first to the second
 * and the second to the third, and unions the two lofts. It then deletes the sections, turns the
 * solid about Z, moves it to (x, y, z), attaches every entry of s and d as extended data and
 * colours it from s["color"].
 */
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using Point = Mrx.Plugin.Point;

namespace DrawMethod_ZT_DB_N
{
    public class DrawMethod_ZT_DB_N : MainFormWithIterface.IDrawMethod
    {
        public (string[] zhuangType, Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>> drawFun) DrawMethod() =>
            (new[] { "ZT_DB_N" }, (s, d, tempIds) =>
            {
                // Every key is read with the indexer, so a missing one throws
                // KeyNotFoundException. P, a and b arrive in degrees and become radians; h1
                // cancels out again wherever a section uses D1Q - h1.
                double DBH1 = d["DBH1"], DBH2 = d["DBH2"], DBH3 = d["DBH3"],
                    DBL1 = d["DBL1"], DBL2 = d["DBL2"], DBL3 = d["DBL3"],
                    DBW1 = d["DBW1"], DBW2 = d["DBW2"], DBW3 = d["DBW3"],
                    P = (d["P"] * Math.PI / 180),
                    a = (d["a"] * Math.PI / 180),
                    b = (d["b"] * Math.PI / 180), h1 = 20;
                double L = DBL1 + DBL2;
                double DBLx = (DBL3) * 0.5 * Math.Sin((a));
                double DBLx2 = (DBL3) * (Math.Sin((a)));
                // Widths are stretched by 1/sin(a): at a = 90° they stay as given, at a = 30° a
                // DBW1 of 10 becomes 20.
                double DBW1Q = DBW1 / Math.Sin((a));
                double DBW2Q = DBW2 / Math.Sin((a));
                double DBW3Q = DBW3 / Math.Sin((a));
                double DBW32Q = (DBW2Q + DBW3Q) * 0.5;
                double D1 = (DBH1 - DBLx * Math.Tan((b)));
                double D11 = (DBH1 - DBLx2 * Math.Tan((b)));
                // At a = 90° the tangent term is tan(0) = 0, so D1Q - h1 equals DBW1Q and a
                // section starts at x = -DBW1Q.
                double D1Q = (h1 + DBW1Q - (DBL1 + DBL2) * Math.Tan((Math.PI / 2 - a)));
                double D1Q1 = (h1 + DBW1Q - (DBL1 + DBL2 + DBLx) * Math.Tan((Math.PI / 2 - a)));
                double D1Q2 = (h1 + DBW1Q - (DBL1 + DBL2 + DBLx2) * Math.Tan((Math.PI / 2 - a)));
                double rotX = P, rotX1 = P, rotX2 = P;
                double px = d["x"], py = d["y"], pz = d["z"];
                // d["北偏角"] gets no degree conversion but is added to values in radians.
                double rotZ = d["北偏角"] + a - Math.PI / 2;
                // Each corner height is H/cos(P) ± x·tan(P), which tilts the section across X by
                // P; with P = 0 the first section spans z from DBH1 to DBH1 + DBH2.
                var points = new[] {
                    new Point(-(D1Q-h1),L,((DBH1+DBH2)/Math.Cos(rotX))-((D1Q-h1)*Math.Tan(rotX))),
                    new Point(-(D1Q-h1),L,((DBH1)/Math.Cos(rotX))-((D1Q-h1)*Math.Tan(rotX))),
                    new Point((DBW2Q)-(D1Q-h1),L,((DBH1)/Math.Cos(rotX))+(((DBW2Q)-(D1Q-h1))*Math.Tan(rotX))),
                    new Point((DBW2Q)-(D1Q-h1),L,((DBH1+DBH2)/Math.Cos(rotX))+(((DBW2Q)-(D1Q-h1))*Math.Tan(rotX))),
                };
                var tempId = CCreateObject.CreatePline(ref points[0], points.Length, true);
                var points2 = new[] {
                    new Point(-(D1Q1-h1),L+DBLx,((D1+DBH2)/Math.Cos(rotX2))-((D1Q1-h1)*Math.Tan(rotX2))),
                    new Point(-(D1Q1-h1),L+DBLx,((D1)/Math.Cos(rotX2))-((D1Q1-h1)*Math.Tan(rotX2))),
                    new Point((DBW32Q)-(D1Q1-h1),L+DBLx,((D1)/Math.Cos(rotX2))+(((DBW32Q)-(D1Q1-h1))*Math.Tan(rotX2))),
                    new Point((DBW32Q)-(D1Q1-h1),L+DBLx,((D1+DBH2)/Math.Cos(rotX2))+(((DBW32Q)-(D1Q1-h1))*Math.Tan(rotX2))),
                };
                var tempId2 = CCreateObject.CreatePline(ref points2[0], points2.Length, true);
                var points3 = new[] {
                    new Point(-(D1Q2-h1),L+DBLx2,((D11+DBH2)/Math.Cos(rotX1))-((D1Q2-h1)*Math.Tan(rotX1))),
                    new Point(-(D1Q2-h1),L+DBLx2,((D11+DBH2-DBH3)/Math.Cos(rotX1))-((D1Q2-h1)*Math.Tan(rotX1))),
                    new Point((DBW3Q)-(D1Q2-h1),L+DBLx2,((D11+DBH2-DBH3)/Math.Cos(rotX1))+(((DBW3Q)-(D1Q2-h1))*Math.Tan(rotX1))),
                    new Point((DBW3Q)-(D1Q2-h1),L+DBLx2,((D11+DBH2)/Math.Cos(rotX1))+(((DBW3Q)-(D1Q2-h1))*Math.Tan(rotX1))),
                };
                var tempId3 = CCreateObject.CreatePline(ref points3[0], points3.Length, true);
                // The middle section is in both lists, so the two lofts meet on one face before
                // the union.
                var tempIds1 = new[] { tempId, tempId2 };
                var tempIds2 = new[] { tempId2, tempId3 };

                var tempId4 = CCreateObject.LoftSolid(ref tempIds1[0], tempIds1.Length);
                var tempId5 = CCreateObject.LoftSolid(ref tempIds2[0], tempIds2.Length);
                var tempIdss = new[] { tempId4, tempId5 };
                var tempId6 = CCreateObject.BoolUnion(ref tempIdss[0], tempIdss.Length);
                // Sections are deleted only after both lofts have used them.
                CCreateObject.ObjectDelete(tempId);
                CCreateObject.ObjectDelete(tempId2);
                CCreateObject.ObjectDelete(tempId3);
                // The turn happens while the solid is still at its local origin, before the move
                // places it.
                CCreateObject.ObjectTransform_Z(tempId6, rotZ);
                CCreateObject.ObjectMove(tempId6, default(Point), new Point(px, py, pz));
                foreach (var kvp in s)
                    Tools.AddXData(tempId6, kvp.Key, kvp.Value);
                foreach (var kvp in d)
                    Tools.AddXData(tempId6, kvp.Key, kvp.Value.ToString());
                var color = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                Tools.SetObjectColor(tempId6, color.R, color.G, color.B);

            });
    }
}
