/*
 * Small holders that pass the opening view, and the preview document, line-style id and outward
 * offset in feet, into DbOpeningBase's creation and preview methods.
 */
using Autodesk.Revit.DB;

namespace Structure_OpeningCommon.DbOpening
{
    /// <summary>
    /// 开洞所在视图
    /// </summary>
    public class ViewScene
    {
        public View m_viewOpening2D;
    }

    /// <summary>
    /// 预览设置：线型与外扩距离
    /// </summary>
    public class PreViewScene
    {
        public Document m_doc;
        public ElementId m_idLineStyle;
        /// <summary>预览外框比洞口外扩的距离(英尺)</summary>
        public double m_dOffset;

        public PreViewScene(Document doc, ElementId idLineStyle, double dOffset)
        {
            m_doc = doc;
            m_idLineStyle = idLineStyle;
            m_dOffset = dOffset;
        }
    }
}
