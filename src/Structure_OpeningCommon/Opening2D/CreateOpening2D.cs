/*
 * Supplies the drawing resources for an opening's 2D representation in one document: the outline
 * line style, a line pattern and a filled-region type. Each getter falls back rather than failing.
 * The line style is created when it is missing, the pattern falls back from a preferred name to
 * any pattern, and the region type is just the first one found. Null is returned only when the
 * document has none of that kind.
 */
using Autodesk.Revit.DB;

using Structure_OpeningCommon.Public;

namespace Structure_OpeningCommon.Opening2D
{
    /// <summary>
    /// 开洞2D表达所需的线样式、线型图案与填充区域类型
    /// </summary>
    public class CreateOpening2D
    {
        /// <summary>
        /// 开洞2D轮廓线子类别名称
        /// </summary>
        private const string LineStyleName = "开洞2D轮廓";

        /// <summary>
        /// 优先使用的线型图案名称
        /// </summary>
        private const string LinePatternName = "划线";

        private Document m_doc;

        public CreateOpening2D(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// 获取开洞2D轮廓线样式(线子类别的GraphicsStyle)，没有时创建
        /// </summary>
        /// <returns>GraphicsStyle，失败时为null</returns>
        public Element GetOpening2DLineStyle()
        {
            // Red, weight 1. GetLineStyle opens its own transaction.
            return CommonInterface.GetLineStyle(m_doc, LineStyleName, new Color(255, 0, 0), 1);
        }

        /// <summary>
        /// 获取开洞2D轮廓线型图案：优先"划线"，否则取文档中第一个线型图案
        /// </summary>
        /// <returns>LinePatternElement，没有时为null</returns>
        public Element GetOpening2DLineStylePattern()
        {
            // Lookup by name returns null when no pattern has that name, which leads to the
            // fallback below.
            LinePatternElement pattern = LinePatternElement.GetLinePatternElementByName(m_doc, LinePatternName);
            if (pattern != null)
            {
                return pattern;
            }

            // This takes the first pattern in collector order, which is not a chosen one;
            // FirstElement gives null when the document has none.
            return new FilteredElementCollector(m_doc)
                .OfClass(typeof(LinePatternElement))
                .FirstElement();
        }

        /// <summary>
        /// 获取填充区域类型：文档中第一个FilledRegionType
        /// </summary>
        /// <returns>FilledRegionType，没有时为null</returns>
        public Element GetOpening2DFilledRegionType()
        {
            // This takes the first region type found, or null when there is none.
            return new FilteredElementCollector(m_doc)
                .OfClass(typeof(FilledRegionType))
                .FirstElement();
        }
    }
}
