// Stand-in for Revit's API (RevitAPI.dll): not the real library. Geometry: vectors, lines, loops, transforms, boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB {
    public class XYZ {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);

        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        /// <summary>
        /// Internal here, unlike Revit, where XYZ.GetLength is public; the same holds for
        /// IsAlmostEqualTo.
        /// </summary>
        internal double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public XYZ Normalize() {
            double l = GetLength();
            return l < 1e-12 ? Zero : this / l;
        }
        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;
        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);
        public double DistanceTo(XYZ o) => (this - o).GetLength();
        public double AngleTo(XYZ o) {
            double l = GetLength() * o.GetLength();
            return l < 1e-24 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(o) / l)));
        }
        internal bool IsAlmostEqualTo(XYZ o, double tolerance) =>
            Math.Abs(X - o.X) <= tolerance && Math.Abs(Y - o.Y) <= tolerance && Math.Abs(Z - o.Z) <= tolerance;
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);
    }

    public abstract class Curve {
        public abstract XYZ GetEndPoint(int index);
        /// <summary>
        /// Internal here, whereas Revit's Curve.Evaluate and Curve.Clone are public.
        /// </summary>
        internal abstract XYZ Evaluate(double parameter, bool normalized);
        internal abstract Curve Clone();
        internal abstract Curve Transformed(Transform t);
    }

    public class Line : Curve {
        internal const double ShortCurveTolerance = 0.00256026; // Revit's shortest allowed curve, in feet
        private readonly XYZ m_origin, m_dir;
        private readonly double m_length;

        private Line(XYZ origin, XYZ dir, double length) {
            m_origin = origin; m_dir = dir; m_length = length;
        }

        public static Line CreateBound(XYZ start, XYZ end) {
            double len = start.DistanceTo(end);
            if (len < ShortCurveTolerance) throw new RevitArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(start, (end - start) / len, len);
        }

        public XYZ Origin => m_origin;
        /// <summary>
        /// Internal here, unlike Revit, where Line.Direction is public.
        /// </summary>
        internal XYZ Direction => m_dir;

        public override XYZ GetEndPoint(int index) {
            if (index == 0) return m_origin;
            if (index == 1) return m_origin + m_dir * m_length;
            throw new RevitArgumentException("The index must be 0 or 1.");
        }

        internal override XYZ Evaluate(double parameter, bool normalized) => m_origin + m_dir * (normalized ? parameter * m_length : parameter);

        internal override Curve Clone() => new Line(m_origin, m_dir, m_length);

        internal override Curve Transformed(Transform t) => new Line(t.OfPoint(m_origin), t.OfVector(m_dir).Normalize(), m_length);
    }

    public class CurveLoop : IEnumerable<Curve> {
        private readonly List<Curve> m_curves = new List<Curve>();
        public CurveLoop() { }
        public void Append(Curve curve) {
            if (m_curves.Count > 0 && !m_curves[m_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1e-6))
                throw new RevitArgumentException("The curve is not contiguous with the previous curve of the loop.");
            m_curves.Add(curve.Clone());
        }
        public static CurveLoop Create(IList<Curve> curves) {
            CurveLoop loop = new CurveLoop();
            foreach (Curve c in curves) loop.Append(c);
            return loop;
        }
        public IEnumerator<Curve> GetEnumerator() => m_curves.Select(c => c.Clone()).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        internal bool IsClosed => m_curves.Count > 0 &&
            m_curves[m_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(m_curves[0].GetEndPoint(0), 1e-6);
        internal CurveLoop Copy(Transform t = null) {
            CurveLoop loop = new CurveLoop();
            foreach (Curve c in m_curves) loop.m_curves.Add(t == null ? c.Clone() : c.Transformed(t));
            return loop;
        }
    }

    public class CurveArray {
        internal readonly List<Curve> m_curves = new List<Curve>();
        public CurveArray() { }
        public void Append(Curve curve) => m_curves.Add(curve);
        internal bool IsEmpty => m_curves.Count == 0;
    }

    public class Transform {
        private Transform(XYZ origin, XYZ bx, XYZ by, XYZ bz) { Origin = origin; BasisX = bx; BasisY = by; BasisZ = bz; }
        /// <summary>
        /// The origin and basis vectors are internal and read-only in this stub, whereas Revit's
        /// Transform exposes them publicly with setters.
        /// </summary>
        internal XYZ Origin { get; }
        internal XYZ BasisX { get; }
        internal XYZ BasisY { get; }
        internal XYZ BasisZ { get; }

        public static Transform CreateRotation(XYZ axis, double angle) {
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            XYZ Rot(XYZ v) => v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
            return new Transform(XYZ.Zero, Rot(XYZ.BasisX), Rot(XYZ.BasisY), Rot(XYZ.BasisZ));
        }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin) {
            Transform r = CreateRotation(axis, angle);
            return new Transform(origin - r.OfVector(origin), r.BasisX, r.BasisY, r.BasisZ);
        }

        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;
    }

    public class BoundingBoxXYZ {
        public BoundingBoxXYZ() { }
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;

        internal BoundingBoxXYZ Copy() => new BoundingBoxXYZ { Min = Min, Max = Max };

        /// <summary>The box around the points, or null when there are none.</summary>
        internal static BoundingBoxXYZ Around(IEnumerable<XYZ> points) {
            List<XYZ> p = points.ToList();
            if (p.Count == 0) return null;
            return new BoundingBoxXYZ {
                Min = new XYZ(p.Min(q => q.X), p.Min(q => q.Y), p.Min(q => q.Z)),
                Max = new XYZ(p.Max(q => q.X), p.Max(q => q.Y), p.Max(q => q.Z))
            };
        }

        internal static BoundingBoxXYZ Union(IEnumerable<BoundingBoxXYZ> boxes) =>
            Around(boxes.Where(b => b != null).SelectMany(b => new[] { b.Min, b.Max }));
    }

    public class Color {
        /// <summary>
        /// The red, green and blue arguments are ignored in this stub, unlike Revit, whose Color
        /// keeps them as its Red, Green and Blue properties.
        /// </summary>
        public Color(byte red, byte green, byte blue) { }
    }
}
