/*
 * Describes an opening's cross-section for placement: the base class holds the centre point in
 * feet and the plan rotation in radians, and each subclass reports its kind, its width and height,
 * and a millimetre size label built through CommonInterface.ToMMText.
 */
using Autodesk.Revit.DB;
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.Public;

namespace Structure_OpeningCommon.OpeningProfile
{
    /// <summary>
    /// 洞口截面：插入点与尺寸(英尺)
    /// </summary>
    public abstract class OpeningProfileBase
    {
        /// <summary>洞口中心点</summary>
        public XYZ m_position = XYZ.Zero;

        /// <summary>楼板洞口绕Z轴的转角(弧度)</summary>
        public double m_dAngle;

        /// <summary>
        /// Lets callers tell a rectangle from a circle without a type check.
        /// </summary>
        public abstract EOpeningProfile Profile { get; }

        /// <summary>沿承载物方向的宽度</summary>
        public abstract double Width { get; }

        /// <summary>洞口高度(墙)或另一边长(楼板)</summary>
        public abstract double Height { get; }

        /// <summary>
        /// 尺寸文字(mm)，矩形为"宽X高"，圆形为直径
        /// </summary>
        public abstract string GetSizeText();
    }

    /// <summary>
    /// 矩形截面
    /// </summary>
    public class OpeningProfileRect : OpeningProfileBase
    {
        public double m_width;
        public double m_height;
        /// <summary>剔凿高度</summary>
        public double m_cutHeight;

        public override EOpeningProfile Profile => EOpeningProfile.Rect;
        /// <summary>
        /// Width and Height pass the stored fields straight through, so they are in feet like the
        /// fields.
        /// </summary>
        public override double Width => m_width;
        public override double Height => m_height;

        public override string GetSizeText()
        {
            // Each side is rounded to whole millimetres on its own, so a 1.0 by 0.5 foot opening
            // gives "305X152".
            return CommonInterface.ToMMText(m_width) + "X" + CommonInterface.ToMMText(m_height);
        }
    }

    /// <summary>
    /// 圆形截面
    /// </summary>
    public class OpeningProfileCircle : OpeningProfileBase
    {
        public double m_diameter;

        public override EOpeningProfile Profile => EOpeningProfile.Circle;
        /// <summary>
        /// A circle reports its diameter as both width and height, so size checks written for
        /// rectangles treat it as its bounding square.
        /// </summary>
        public override double Width => m_diameter;
        public override double Height => m_diameter;

        public override string GetSizeText()
        {
            return CommonInterface.ToMMText(m_diameter);
        }
    }
}
