/*
 * Finds the nearest point along a search segment through an opening's insertion point where the
 * segment crosses, in plan, a wall's side face or centre line or another element's box edge or mid
 * line. GetRecentPt collects the elements of the given categories visible in the active view and
 * skips the host. It then asks GetCandidateSegments for plan segments, intersects each with the
 * search segment, keeps hits inside the widened range and picks the one closest to the insertion
 * point. Geometry is compared in XY only, and the insertion point's elevation is restored at the
 * end. The fields are fixed at construction, so one instance serves one search line.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Structure_OpeningCommon.TrackDim
{
    /// <summary>
    /// 沿搜索线寻找离洞口插入点最近的墙、柱边线(或中心线)交点
    /// </summary>
    public class TrackDimensions
    {
        /// <summary>
        /// One millionth of a foot: slack on segment ends and box sides, and the distance below
        /// which a hit counts as the insertion point itself.
        /// </summary>
        private const double Tolerance = 1e-6;

        private Document m_doc;

        /// <summary>
        /// 洞口插入点(搜索线经过此点)
        /// </summary>
        private XYZ m_ptIntersect;

        /// <summary>
        /// 搜索线起点
        /// </summary>
        private XYZ m_ptStart;

        /// <summary>
        /// 搜索线终点
        /// </summary>
        private XYZ m_ptEnd;

        /// <summary>
        /// 宿主UniqueId，宿主本身不参与搜索
        /// </summary>
        private string m_strHostId;

        /// <summary>
        /// true：双向搜索；false：只搜索插入点到起点的一半
        /// </summary>
        private bool m_bAxis;

        public TrackDimensions(Document doc, XYZ ptIntersect, XYZ ptStart, XYZ ptEnd, string hostId, bool bAxis)
        {
            m_doc = doc;
            m_ptIntersect = ptIntersect;
            m_ptStart = ptStart;
            m_ptEnd = ptEnd;
            m_strHostId = hostId;
            m_bAxis = bAxis;
        }

        /// <summary>
        /// 获取最近交点
        /// </summary>
        /// <param name="minBound">范围最小点</param>
        /// <param name="maxBound">范围最大点</param>
        /// <param name="offset">范围外扩距离</param>
        /// <param name="cats">参与搜索的类别</param>
        /// <param name="iHoleLocType">定位方式：0 边线，1 中心线，2 边线和中心线</param>
        /// <returns>交点XYZ(插入点标高)，没有时为null</returns>
        public object GetRecentPt(XYZ minBound, XYZ maxBound, double offset, List<BuiltInCategory> cats, int iHoleLocType)
        {
            View view = m_doc.ActiveView;

            // The search segment: the whole line, or only the half towards ptStart.
            XYZ ptSearchA = m_bAxis ? m_ptEnd : m_ptIntersect;
            XYZ ptSearchB = m_ptStart;

            // Type 0 uses faces only, 1 centre lines only and 2 both; any other value falls
            // through to faces only.
            bool bFaces = iHoleLocType != 1;
            bool bCentres = iHoleLocType == 1 || iHoleLocType == 2;

            XYZ ptRecent = null;
            double dMinDist = double.MaxValue;
            foreach (BuiltInCategory cat in cats)
            {
                // The collector is scoped to view.Id, so only elements visible in the active view
                // take part.
                IList<Element> elems = new FilteredElementCollector(m_doc, view.Id)
                    .OfCategory(cat)
                    .WhereElementIsNotElementType()
                    .ToElements();
                foreach (Element elem in elems)
                {
                    if (elem.UniqueId == m_strHostId)
                    {
                        continue;
                    }

                    foreach (XYZ[] seg in GetCandidateSegments(elem, view, bFaces, bCentres))
                    {
                        XYZ pt = null;
                        if (!IntersectInPlan(ptSearchA, ptSearchB, seg[0], seg[1], out pt))
                        {
                            continue;
                        }

                        // Hits outside the given range, widened by offset on every side, are
                        // ignored.
                        if (!IsInBox(pt, minBound, maxBound, offset))
                        {
                            continue;
                        }

                        double dist = DistanceInPlan(pt, m_ptIntersect);
                        // Requiring more than Tolerance drops lines through the insertion point
                        // itself, and the strict less-than keeps the first of equally near hits.
                        if (dist > Tolerance && dist < dMinDist)
                        {
                            dMinDist = dist;
                            ptRecent = pt;
                        }
                    }
                }
            }

            if (ptRecent == null)
            {
                return null;
            }

            // The return type is object, so callers get null or a boxed XYZ that they must cast.
            return new XYZ(ptRecent.X, ptRecent.Y, m_ptIntersect.Z);
        }

        /// <summary>
        /// 图元的候选线段：墙取两侧面线与定位线；其余(如结构柱)取平面包围盒四边与两条中心线
        /// </summary>
        private static List<XYZ[]> GetCandidateSegments(Element elem, View view, bool bFaces, bool bCentres)
        {
            List<XYZ[]> segs = new List<XYZ[]>();

            // Walls use their location curve, so a curved wall is judged by the chord between its
            // ends.
            Wall wall = elem as Wall;
            if (wall != null)
            {
                Curve curve = ((LocationCurve)wall.Location).Curve;
                XYZ p0 = curve.GetEndPoint(0);
                XYZ p1 = curve.GetEndPoint(1);
                if (bFaces)
                {
                    XYZ side = wall.Orientation.Normalize() * (wall.Width / 2);
                    segs.Add(new XYZ[] { p0 + side, p1 + side });
                    segs.Add(new XYZ[] { p0 - side, p1 - side });
                }

                if (bCentres)
                {
                    segs.Add(new XYZ[] { p0, p1 });
                }

                return segs;
            }

            // The box is taken for the active view; an element with no box there contributes no
            // segments.
            BoundingBoxXYZ box = elem.get_BoundingBox(view);
            if (box == null)
            {
                return segs;
            }

            double minX = box.Min.X;
            double minY = box.Min.Y;
            double maxX = box.Max.X;
            double maxY = box.Max.Y;
            if (bFaces)
            {
                // Corners are built at Z 0 because only X and Y are used afterwards.
                XYZ c0 = new XYZ(minX, minY, 0);
                XYZ c1 = new XYZ(maxX, minY, 0);
                XYZ c2 = new XYZ(maxX, maxY, 0);
                XYZ c3 = new XYZ(minX, maxY, 0);
                segs.Add(new XYZ[] { c0, c1 });
                segs.Add(new XYZ[] { c1, c2 });
                segs.Add(new XYZ[] { c2, c3 });
                segs.Add(new XYZ[] { c3, c0 });
            }

            if (bCentres)
            {
                double midX = (minX + maxX) / 2;
                double midY = (minY + maxY) / 2;
                // The two mid lines cross at the box centre and stand in for the element's centre
                // lines.
                segs.Add(new XYZ[] { new XYZ(midX, minY, 0), new XYZ(midX, maxY, 0) });
                segs.Add(new XYZ[] { new XYZ(minX, midY, 0), new XYZ(maxX, midY, 0) });
            }

            return segs;
        }

        /// <summary>
        /// 两线段在平面(XY)内的交点；平行或重合时无交点
        /// </summary>
        private static bool IntersectInPlan(XYZ a0, XYZ a1, XYZ b0, XYZ b1, out XYZ pt)
        {
            pt = null;
            double dax = a1.X - a0.X;
            double day = a1.Y - a0.Y;
            double dbx = b1.X - b0.X;
            double dby = b1.Y - b0.Y;

            // A zero cross product means parallel lines, so collinear overlaps are refused too,
            // and a zero-length segment stops here before the divisions below.
            double denom = dax * dby - day * dbx;
            if (Math.Abs(denom) < 1e-12)
            {
                return false;
            }

            // a0 + t * da == b0 + u * db, both parameters within [0, 1].
            double ex = b0.X - a0.X;
            double ey = b0.Y - a0.Y;
            // Example: a from (0,0) to (10,0) and b from (4,-1) to (4,1) give denom 20, t 0.4 and
            // u 0.5, so the hit is (4,0).
            double t = (ex * dby - ey * dbx) / denom;
            double u = (ex * day - ey * dax) / denom;

            // Dividing by each length turns the absolute Tolerance into parameter slack, so ends
            // match within the same distance on long and short segments.
            double tTol = Tolerance / Math.Sqrt(dax * dax + day * day);
            double uTol = Tolerance / Math.Sqrt(dbx * dbx + dby * dby);
            if (t < -tTol || t > 1 + tTol || u < -uTol || u > 1 + uTol)
            {
                return false;
            }

            // The point is built at Z 0; GetRecentPt puts back the insertion point's elevation.
            pt = new XYZ(a0.X + t * dax, a0.Y + t * day, 0);
            return true;
        }

        /// <summary>
        /// 点是否在外扩后的范围内(仅XY)
        /// </summary>
        private static bool IsInBox(XYZ pt, XYZ minBound, XYZ maxBound, double offset)
        {
            // Z is ignored, and each side grows by offset plus Tolerance.
            return pt.X >= minBound.X - offset - Tolerance && pt.X <= maxBound.X + offset + Tolerance
                && pt.Y >= minBound.Y - offset - Tolerance && pt.Y <= maxBound.Y + offset + Tolerance;
        }

        /// <summary>
        /// Ignoring Z keeps differences in elevation from changing which hit is nearest.
        /// </summary>
        private static double DistanceInPlan(XYZ p, XYZ q)
        {
            double dx = p.X - q.X;
            double dy = p.Y - q.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
