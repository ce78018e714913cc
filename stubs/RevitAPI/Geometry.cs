// Stand-in for Revit's API (RevitAPI.dll): not the real library. Geometry: vectors, lines, loops, transforms, boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB {
    public class XYZ {
        public XYZ() : this(0, 0, 0) { }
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
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);
        public static XYZ operator *(double d, XYZ a) => a * d;
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);

        public XYZ Add(XYZ o) => this + o;
        public XYZ Subtract(XYZ o) => this - o;
        public XYZ Multiply(double d) => this * d;
        public XYZ Divide(double d) => this / d;
        public XYZ Negate() => -this;
        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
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
        public bool IsAlmostEqualTo(XYZ o) => IsAlmostEqualTo(o, 1e-9);
        public bool IsAlmostEqualTo(XYZ o, double tolerance) =>
            Math.Abs(X - o.X) <= tolerance && Math.Abs(Y - o.Y) <= tolerance && Math.Abs(Z - o.Z) <= tolerance;
        public bool IsZeroLength() => GetLength() < 1e-9;
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);
    }

    public abstract class Curve {
        /// <summary>The element whose geometry this curve is (null for a free curve).</summary>
        internal Element owner;
        public abstract XYZ GetEndPoint(int index);
        public abstract double Length { get; }
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public Reference Reference => owner == null ? null : new Reference(owner);
        public abstract Curve Clone();
        public abstract IntersectionResult Project(XYZ point);
        internal abstract Curve Transformed(Transform t);
        internal Curve Owned(Element e) { Curve c = Clone(); c.owner = e; return c; }
    }

    public class Line : Curve {
        internal const double ShortCurveTolerance = 0.00256026; // Revit's shortest allowed curve, in feet
        private readonly XYZ m_origin, m_dir;
        private readonly double m_length;
        private readonly bool m_bound;

        private Line(XYZ origin, XYZ dir, double length, bool bound) {
            m_origin = origin; m_dir = dir; m_length = length; m_bound = bound;
        }

        public static Line CreateBound(XYZ start, XYZ end) {
            double len = start.DistanceTo(end);
            if (len < ShortCurveTolerance) throw new RevitArgumentException("Curve length is too small for Revit's tolerance.");
            return new Line(start, (end - start) / len, len, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) {
            if (direction.IsZeroLength()) throw new RevitArgumentException("The direction is zero length.");
            return new Line(origin, direction.Normalize(), 0, false);
        }

        public XYZ Origin => m_origin;
        public XYZ Direction => m_dir;
        public bool IsBound => m_bound;
        public override double Length => m_bound ? m_length : double.PositiveInfinity;

        public override XYZ GetEndPoint(int index) {
            if (!m_bound) throw new RevitInvalidOperationException("The curve is unbound.");
            if (index == 0) return m_origin;
            if (index == 1) return m_origin + m_dir * m_length;
            throw new RevitArgumentException("The index must be 0 or 1.");
        }

        public override XYZ Evaluate(double parameter, bool normalized) {
            if (normalized && !m_bound) throw new RevitInvalidOperationException("An unbound curve has no normalized parameter.");
            return m_origin + m_dir * (normalized ? parameter * m_length : parameter);
        }

        public override Curve Clone() => new Line(m_origin, m_dir, m_length, m_bound);

        public override IntersectionResult Project(XYZ point) {
            double t = (point - m_origin).DotProduct(m_dir);
            if (m_bound) t = Math.Max(0, Math.Min(m_length, t));
            XYZ p = m_origin + m_dir * t;
            return new IntersectionResult(p, p.DistanceTo(point), t);
        }

        internal override Curve Transformed(Transform t) =>
            new Line(t.OfPoint(m_origin), t.OfVector(m_dir).Normalize(), m_length, m_bound);

        /// <summary>Real 3D line-line (segment or unbound) intersection, 1e-9 ft tolerance.</summary>
        public SetComparisonResult Intersect(Curve other, out IntersectionResultArray resultArray) {
            resultArray = null;
            if (!(other is Line l)) throw new RevitArgumentException("Only lines can be intersected.");
            const double tol = 1e-9;
            double lo1 = m_bound ? 0 : double.NegativeInfinity, hi1 = m_bound ? m_length : double.PositiveInfinity;
            double lo2 = l.m_bound ? 0 : double.NegativeInfinity, hi2 = l.m_bound ? l.m_length : double.PositiveInfinity;
            XYZ w = m_origin - l.m_origin;
            double b = m_dir.DotProduct(l.m_dir), d = m_dir.DotProduct(w), e = l.m_dir.DotProduct(w);
            double denom = 1 - b * b;
            double s;
            if (denom < 1e-12) {
                // Parallel: they meet only when collinear, over the overlap of their parameter ranges.
                if ((w - m_dir * d).GetLength() > tol) return SetComparisonResult.Disjoint;
                double e1 = -d + b * lo2, e2 = -d + b * hi2;
                double lo = Math.Max(lo1, Math.Min(e1, e2)), hi = Math.Min(hi1, Math.Max(e1, e2));
                if (lo > hi + tol) return SetComparisonResult.Disjoint;
                s = !double.IsInfinity(lo) ? lo : !double.IsInfinity(hi) ? hi : 0;
            } else {
                s = (b * e - d) / denom;
                double t = (e - b * d) / denom;
                if (s < lo1 - tol || s > hi1 + tol || t < lo2 - tol || t > hi2 + tol) return SetComparisonResult.Disjoint;
                s = Math.Max(lo1, Math.Min(hi1, s));
                t = Math.Max(lo2, Math.Min(hi2, t));
                if ((m_origin + m_dir * s).DistanceTo(l.m_origin + l.m_dir * t) > tol) return SetComparisonResult.Disjoint;
            }
            XYZ p = m_origin + m_dir * s;
            resultArray = new IntersectionResultArray(new List<IntersectionResult> { new IntersectionResult(p, 0, s) });
            return SetComparisonResult.Overlap;
        }
    }

    public class IntersectionResult {
        internal IntersectionResult(XYZ point, double distance, double parameter) {
            XYZPoint = point; Distance = distance; Parameter = parameter;
        }
        public XYZ XYZPoint { get; }
        public double Distance { get; }
        public double Parameter { get; }
    }

    public class IntersectionResultArray {
        private readonly List<IntersectionResult> m_items;
        internal IntersectionResultArray(List<IntersectionResult> items) { m_items = items; }
        public int Size => m_items.Count;
        public IntersectionResult get_Item(int index) => m_items[index];
        [IndexerName("Items")]
        public IntersectionResult this[int index] => m_items[index];
    }

    public enum SetComparisonResult { Disjoint, Overlap, Subset, Superset, Equal, LeftEmpty, RightEmpty, BothEmpty }

    public class CurveLoop : IEnumerable<Curve> {
        private readonly List<Curve> m_curves = new List<Curve>();
        public CurveLoop() { }
        public void Append(Curve curve) {
            if (m_curves.Count > 0 && !m_curves[m_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), 1e-6))
                throw new RevitArgumentException("The curve is not contiguous with the previous curve of the loop.");
            m_curves.Add(curve.Clone());
        }
        public int NumberOfCurves() => m_curves.Count;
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

    public class CurveArray : IEnumerable {
        internal readonly List<Curve> m_curves = new List<Curve>();
        public CurveArray() { }
        public void Append(Curve curve) => m_curves.Add(curve);
        public int Size => m_curves.Count;
        public bool IsEmpty => m_curves.Count == 0;
        public Curve get_Item(int index) => m_curves[index];
        public IEnumerator GetEnumerator() => m_curves.GetEnumerator();
    }

    public class Transform {
        private Transform(XYZ origin, XYZ bx, XYZ by, XYZ bz) { Origin = origin; BasisX = bx; BasisY = by; BasisZ = bz; }
        public XYZ Origin { get; }
        public XYZ BasisX { get; }
        public XYZ BasisY { get; }
        public XYZ BasisZ { get; }
        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        public static Transform CreateTranslation(XYZ v) => new Transform(v, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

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

        public Transform Inverse {
            get {
                // Rows of the inverse of the basis matrix [bx by bz] are the cross products over the determinant.
                double det = BasisX.DotProduct(BasisY.CrossProduct(BasisZ));
                if (Math.Abs(det) < 1e-15) throw new RevitInvalidOperationException("The transform is not invertible.");
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det, r1 = BasisZ.CrossProduct(BasisX) / det, r2 = BasisX.CrossProduct(BasisY) / det;
                XYZ bx = new XYZ(r0.X, r1.X, r2.X), by = new XYZ(r0.Y, r1.Y, r2.Y), bz = new XYZ(r0.Z, r1.Z, r2.Z);
                Transform inv = new Transform(XYZ.Zero, bx, by, bz);
                return new Transform(-inv.OfVector(Origin), bx, by, bz);
            }
        }

        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
    }

    public class BoundingBoxXYZ {
        public BoundingBoxXYZ() { }
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public bool Enabled { get; set; } = true;
        public Transform Transform { get; set; } = Transform.Identity;

        internal BoundingBoxXYZ Copy() => new BoundingBoxXYZ { Min = Min, Max = Max, Enabled = Enabled, Transform = Transform };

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
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }
}
