/*
 * Creates and removes the short detail lines and the dimensions that measure an opening's distance
 * to nearby edges, all in the active view. GetReference draws one line per point and returns
 * references to them, CreateDimLine works out where the dimension line runs, DimData pairs the
 * two, and CreateDim turns a list of pairs into dimensions. The unique ids that GetReference
 * collects are what DeleteDimLine takes later to clear the lines, and the dimensions hosted on
 * them go with them. Each public method opens and closes its own transaction.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using Structure_OpeningCommon.Public;

namespace Structure_OpeningCommon.ProvideData2TrackDim
{
    /// <summary>
    /// 一条跟踪尺寸标注的数据：尺寸线与参照
    /// </summary>
    public class DimData
    {
        /// <summary>
        /// 尺寸线
        /// </summary>
        public Line m_line;

        /// <summary>
        /// 标注参照(素线)
        /// </summary>
        public ReferenceArray m_references;

        /// <summary>
        /// Either part is stored as given; CreateDim skips a pair whose line is null.
        /// </summary>
        public DimData(Line line, ReferenceArray references)
        {
            m_line = line;
            m_references = references;
        }
    }

    /// <summary>
    /// 跟踪素线与尺寸标注的创建、删除
    /// </summary>
    public class TrackDimData
    {
        /// <summary>
        /// 尺寸线相对标注起点的侧向偏移(英尺)
        /// </summary>
        private const double DimLineOffset = 2.0;

        /// <summary>
        /// 素线长度(英尺)
        /// </summary>
        private const double TrackLineLength = 2.5;

        private Document m_doc;

        public TrackDimData(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// 删除原有素线(依附其上的尺寸标注随之删除)
        /// </summary>
        /// <param name="uids">素线UniqueId</param>
        /// <returns>删除成功或无需删除时为true</returns>
        public bool DeleteDimLine(List<string> uids)
        {
            // Lines the user already deleted are simply skipped.
            List<ElementId> ids = new List<ElementId>();
            // Duplicate ids are dropped so Delete never receives the same element twice.
            foreach (string uid in uids)
            {
                Element e = m_doc.GetElement(uid);
                if (e != null && !ids.Contains(e.Id))
                {
                    ids.Add(e.Id);
                }
            }

            // Nothing left to delete counts as success, and no transaction is opened.
            if (ids.Count == 0)
            {
                return true;
            }

            Transaction tran = new Transaction(m_doc, "删除跟踪素线");
            try
            {
                tran.Start();
                m_doc.Delete(ids);
                // A commit that does not succeed reports false even though no exception was
                // raised.
                return tran.Commit() == TransactionStatus.Committed;
            }
            catch (Exception)
            {
                // Delete or Commit may throw after Start, so the transaction is rolled back only
                // while it is still open.
                CommonInterface.RollBackIfStarted(tran);
                return false;
            }
        }

        /// <summary>
        /// 计算尺寸线：平行于标注方向，自起点沿refDirNormalize侧移2英尺，
        /// 从终点的投影到起点的投影并越过起点延伸offset
        /// </summary>
        /// <param name="ptFlagNormalize">标注方向(单位向量)</param>
        /// <param name="refDirNormalize">尺寸线侧移方向(单位向量)</param>
        /// <param name="ptEnd">找到的边线点</param>
        /// <param name="ptStart">洞口插入点</param>
        /// <param name="offset">越过起点的延伸长度</param>
        /// <returns>尺寸线，长度为零时为null</returns>
        public Line CreateDimLine(XYZ ptFlagNormalize, XYZ refDirNormalize, XYZ ptEnd, XYZ ptStart, double offset)
        {
            // Normalising again lets callers pass non-unit vectors in spite of the parameter
            // names.
            XYZ dir = ptFlagNormalize.Normalize();
            XYZ ptBase = ptStart + refDirNormalize.Normalize() * DimLineOffset;

            // ptEnd's position along the line; the extension goes the other way, beyond ptStart.
            double dEnd = (ptEnd - ptBase).DotProduct(dir);
            double dSign = dEnd < 0 ? -1 : 1;

            // Example: dir (1,0,0), refDir (0,1,0), ptStart at the origin, ptEnd (5,3,0) and
            // offset 1 give ptBase (0,2,0), dEnd 5, and a line from (5,2,0) to (-1,2,0), six feet
            // long.
            XYZ ptLineEnd = ptBase + dir * dEnd;
            XYZ ptLineStart = ptBase - dir * (dSign * offset);
            // With a non-negative offset the length is |dEnd| + offset, so it vanishes only when
            // ptEnd projects onto ptBase and offset is zero; Line.CreateBound would reject that,
            // so null is returned instead.
            if (ptLineEnd.DistanceTo(ptLineStart) < 1e-6)
            {
                return null;
            }

            return Line.CreateBound(ptLineEnd, ptLineStart);
        }

        /// <summary>
        /// 在各点创建素线(详图线)，返回其参照
        /// </summary>
        /// <param name="lstLineUID">追加所建素线的UniqueId</param>
        /// <param name="points">素线起点</param>
        /// <param name="refDirNormalize">素线方向</param>
        /// <returns>参照，失败时为空</returns>
        public ReferenceArray GetReference(ref List<string> lstLineUID, List<XYZ> points, XYZ refDirNormalize)
        {
            // Each line runs TrackLineLength feet from its point along refDirNormalize, and the
            // references come back in the same order as points.
            ReferenceArray references = new ReferenceArray();
            // Ids are collected apart from the caller's list so that a failed run leaves that list
            // as it was.
            List<string> lstNewUID = new List<string>();
            Transaction tran = new Transaction(m_doc, "创建跟踪素线");
            try
            {
                tran.Start();

                XYZ dir = refDirNormalize.Normalize();
                foreach (XYZ pt in points)
                {
                    Line line = Line.CreateBound(pt, pt + dir * TrackLineLength);
                    DetailCurve detailLine = m_doc.Create.NewDetailCurve(m_doc.ActiveView, line);
                    lstNewUID.Add(detailLine.UniqueId);
                    references.Append(new Reference(detailLine));
                }

                if (tran.Commit() != TransactionStatus.Committed)
                {
                    // Failure is signalled by an empty array rather than null.
                    return new ReferenceArray();
                }
            }
            catch (Exception)
            {
                CommonInterface.RollBackIfStarted(tran);
                return new ReferenceArray();
            }

            // The ids are handed out only once the lines really exist.
            lstLineUID.AddRange(lstNewUID);
            return references;
        }

        /// <summary>
        /// 创建跟踪尺寸标注
        /// </summary>
        /// <param name="data">尺寸线与参照</param>
        public void CreateDim(List<DimData> data)
        {
            Transaction tran = new Transaction(m_doc, "创建跟踪标注");
            try
            {
                tran.Start();

                // All dimensions share one transaction, so an exception on any of them rolls back
                // every dimension made in this call.
                foreach (DimData d in data)
                {
                    // A zero-length dimension line was not made.
                    if (d.m_line == null)
                    {
                        continue;
                    }

                    m_doc.Create.NewDimension(m_doc.ActiveView, d.m_line, d.m_references);
                }

                tran.Commit();
            }
            catch (Exception)
            {
                CommonInterface.RollBackIfStarted(tran);
            }
        }

    }
}
