/*
 * Labels openings in the active view in three ways: with a category tag, with size text written
 * into the family's label parameter, or with text notes. Every method finds an opening's data
 * through OpeningXData. The text-note path deletes the note whose UniqueId is stored there, then
 * writes the new note's UniqueId back so a later run can replace it. Each public method opens its
 * own transaction and rolls back on exceptions, so none may be called while another transaction is
 * open.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCommon.Public;

namespace Structure_OpeningCommon.OpeningDim
{
    /// <summary>
    /// 洞口标注：标记(IndependentTag)与文字标注(TextNote)
    /// </summary>
    public class OpeningDim
    {
        /// <summary>
        /// 开洞族中写标注文字的实例参数
        /// </summary>
        private const string DimParamName = "洞口标注";

        /// <summary>
        /// 文字标注相对洞口插入点的偏移(英尺)
        /// </summary>
        private static readonly XYZ TextOffset = new XYZ(4, 4, 0);

        private Document m_doc;

        public OpeningDim(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// 删除洞口原有的标注(标记或文字)
        /// </summary>
        /// <param name="strDimUniId">标注的UniqueId，处理后置为""</param>
        public void DeleteOpeningDim(ref string strDimUniId)
        {
            // An empty id, or an id with no matching element, skips the deletion; in every case
            // the caller's id is cleared afterwards, even if the delete failed.
            if (!string.IsNullOrEmpty(strDimUniId))
            {
                Element dim = m_doc.GetElement(strDimUniId);
                if (dim != null)
                {
                    Transaction tran = new Transaction(m_doc, "删除洞口标注");
                    try
                    {
                        tran.Start();
                        m_doc.Delete(dim.Id);
                        tran.Commit();
                    }
                    catch (Exception)
                    {
                        CommonInterface.RollBackIfStarted(tran);
                    }
                }
            }

            strDimUniId = "";
        }

        /// <summary>
        /// 按标注类型把洞口尺寸文字写入开洞实例参数"洞口标注"
        /// </summary>
        /// <param name="type">标注类型</param>
        /// <param name="inst">开洞实例</param>
        public void SetOpeningDim(EDimItemType type, FamilyInstance inst)
        {
            OpeningXData xData = new OpeningXData();
            // Elements without opening data, or families without the label parameter, are left
            // unchanged.
            if (!xData.ReadOpeningXData(inst))
            {
                return;
            }

            Parameter param = inst.LookupParameter(DimParamName);
            if (param == null)
            {
                return;
            }

            Transaction tran = new Transaction(m_doc, "设置洞口标注");
            try
            {
                tran.Start();
                param.Set(GetDimText(xData, type));
                tran.Commit();
            }
            catch (Exception)
            {
                CommonInterface.RollBackIfStarted(tran);
            }
        }

        /// <summary>
        /// 创建洞口标记
        /// </summary>
        /// <param name="ptLoc">洞口插入点</param>
        /// <param name="ptLocDim">标记位置</param>
        /// <param name="bIsDim">是否带引线</param>
        /// <param name="inst">开洞实例</param>
        /// <returns>标记，失败时为null</returns>
        public IndependentTag CreateDim(XYZ ptLoc, XYZ ptLocDim, bool bIsDim, FamilyInstance inst)
        {
            Transaction tran = new Transaction(m_doc, "创建洞口标记");
            try
            {
                tran.Start();
                // The tag is placed by category at ptLocDim in the active view, and bIsDim decides
                // whether it gets a leader.
                IndependentTag tag = IndependentTag.Create(m_doc, m_doc.ActiveView.Id, new Reference(inst), bIsDim,
                    TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, ptLocDim);
                // A commit that does not reach Committed returns null.
                if (tran.Commit() != TransactionStatus.Committed)
                {
                    return null;
                }

                return tag;
            }
            catch (Exception)
            {
                CommonInterface.RollBackIfStarted(tran);
                return null;
            }
        }

        /// <summary>
        /// 以文字标注洞口：前缀 + 尺寸文字，替换原有标注
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="openings">选中的洞口</param>
        /// <param name="prefix">标注简称</param>
        /// <param name="eRectDimType">矩形洞口的标注类型</param>
        /// <param name="eCircleDimType">圆形洞口的标注类型</param>
        /// <returns>至少标注了一个洞口时为true</returns>
        public bool DimOpeningTable(ExternalCommandData cmdData, List<Element> openings, string prefix, EDimItemType eRectDimType, EDimItemType eCircleDimType)
        {
            View view = cmdData.Application.ActiveUIDocument.ActiveView;
            ElementId textTypeId = GetTextNoteTypeId();
            // Without a default text type, no transaction is opened and false is returned.
            if (textTypeId == ElementId.InvalidElementId)
            {
                return false;
            }

            // Notes lie on the view's level.
            Level level = view.GenLevel;

            // A single transaction covers all openings, so an exception undoes every deletion and
            // every new note together.
            Transaction tran = new Transaction(m_doc, "洞口文字标注");
            try
            {
                tran.Start();

                int iCount = 0;
                // One data object is reused across the loop; ReadOpeningXData resets it on each
                // call, so values from one opening never carry over to the next.
                OpeningXData xData = new OpeningXData();
                foreach (Element opening in openings)
                {
                    if (!xData.ReadOpeningXData(opening))
                    {
                        continue;
                    }

                    //删除原有标注
                    if (!string.IsNullOrEmpty(xData.m_strDimUniqueId))
                    {
                        Element oldDim = m_doc.GetElement(xData.m_strDimUniqueId);
                        if (oldDim != null)
                        {
                            m_doc.Delete(oldDim.Id);
                        }
                    }

                    // The profile is stored as an int. Rect uses the rectangle label type, and any
                    // other value uses the circle type.
                    EDimItemType eType = xData.m_eOpeningProfile == (int)EOpeningProfile.Rect ? eRectDimType : eCircleDimType;
                    string text = prefix + GetDimText(xData, eType);

                    XYZ pos = xData.m_position;
                    // The note sits at the opening's XY, at the view level's elevation, shifted 4
                    // ft in X and Y; an opening at (10, 20) on a level at 0 gets a note at (14,
                    // 24, 0).
                    XYZ ptText = new XYZ(pos.X, pos.Y, level.Elevation) + TextOffset;
                    TextNote note = TextNote.Create(m_doc, view.Id, ptText, text, textTypeId);

                    //回写标注UniqueId
                    xData.SetDimUniqueId(note.UniqueId, opening);
                    iCount++;
                }

                // When no opening had data, the transaction is rolled back and false is returned
                // instead of committing an empty change.
                if (iCount == 0)
                {
                    tran.RollBack();
                    return false;
                }

                return tran.Commit() == TransactionStatus.Committed;
            }
            catch (Exception)
            {
                CommonInterface.RollBackIfStarted(tran);
                return false;
            }
        }

        /// <summary>
        /// 文字类型：默认类型，没有时为InvalidElementId
        /// </summary>
        private ElementId GetTextNoteTypeId()
        {
            return m_doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
        }

        /// <summary>
        /// 尺寸文字(毫米)：只标长度"300"、只标宽度"200"、尺寸"300X200"或圆形"Φ300"；未选类型时用存储的尺寸文字
        /// </summary>
        private static string GetDimText(OpeningXData xData, EDimItemType type)
        {
            // Width and height are stored in feet and converted to millimetre text. OnlyLength
            // gives the width, and OnlyWidth gives the height.
            string strWidth = CommonInterface.ToMMText(xData.m_dWidth);
            string strHeight = CommonInterface.ToMMText(xData.m_dHeight);
            switch (type)
            {
                case EDimItemType.E_OnlyLength:
                    return strWidth;
                case EDimItemType.E_OnlyWidth:
                    return strHeight;
                case EDimItemType.E_Size:
                    // A circle's size is shown as Φ followed by the width, which holds its
                    // diameter.
                    if (xData.m_eOpeningProfile == (int)EOpeningProfile.Circle)
                    {
                        return "Φ" + strWidth;
                    }

                    return strWidth + "X" + strHeight;
                default:
                    // None or any other value falls back to the size text stored at creation.
                    return xData.m_strOpeningSize ?? "";
            }
        }


    }
}
