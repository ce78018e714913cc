/*
 * Holds the report cell tags, the number format used for millimetre text, and the display names
 * for host and cut objects.
 */
namespace Structure_OpeningCommon.Public
{
    /// <summary>
    /// 报表中单元格标记与数值格式
    /// </summary>
    public static class ConstFieldName
    {
        /// <summary>不允许创建的洞口</summary>
        public const string TAG_AE_NOT_CREATE = "AE_NOT_CREATE";

        /// <summary>不可勾选的洞口</summary>
        public const string AE_EQUIPMENT = "AE_EQUIPMENT";

        /// <summary>满足宽度条件可勾选的洞口</summary>
        public const string AE_CHANGDAO = "AE_CHANGDAO";

        /// <summary>毫米数值取整显示</summary>
        public const string StrAfterFloatingPoint = "0";
    }

    /// <summary>
    /// 承载物类型文字，按EHostObject取值
    /// </summary>
    public static class StrHostObj
    {
        /// <summary>
        /// Each entry's meaning is its position, so reordering changes every label looked up by
        /// index.
        /// </summary>
        public static string[] m_strHostObj = { "墙", "楼板", "结构板" };
    }

    /// <summary>
    /// 剔凿物类型文字，按ECutObject取值
    /// </summary>
    public static class StrCutObj
    {
        /// <summary>
        /// Looked up by position as well; the order of these labels is their meaning.
        /// </summary>
        public static string[] m_strCutObj = { "无", "穿透", "剔凿", "填充" };
    }
}
