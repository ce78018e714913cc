/*
 * Enumerations used throughout the opening code for processing state, host kind, cut kind, profile
 * shape, selection scope, path-window purpose and label content. Their names are written to and
 * parsed from the data file, and their integer values serve as array indexes and as the profile
 * code stored on elements. Renaming or renumbering a member would therefore break existing files
 * and stored data.
 */
namespace Structure_OpeningCommon.DataEnum
{
    /// <summary>
    /// 洞口处理状态
    /// </summary>
    public enum EOpeningState
    {
        NoOperating = 0,
        AlreadyOperating = 1,
        ICLOUD_KILL = 2,
    }

    /// <summary>
    /// 洞口所在承载物类型，其值为StrHostObj中文字的索引
    /// </summary>
    public enum EHostObject
    {
        Wall = 0,
        Floor = 1,
        StructPanel = 2,
    }

    /// <summary>
    /// 剔凿物类型，其值为StrCutObj中文字的索引
    /// </summary>
    public enum ECutObject
    {
        NONE = 0,
        BREAK_THROUGH = 1,
        CUT = 2,
        FILL = 3,
    }

    /// <summary>
    /// 洞口截面形状
    /// </summary>
    public enum EOpeningProfile
    {
        Rect = 0,
        Circle = 1,
    }

    /// <summary>
    /// 开洞选择方式
    /// </summary>
    public enum ESelectModel
    {
        SELECTION_BOX = 0,
        LEVEL = 1,
        WHOLE_PROJECT = 2,
    }

    /// <summary>
    /// 选择xml路径窗口的用途
    /// </summary>
    public enum ESelecteXmlPathForm
    {
        OPENING_SYSTEMP_OPERATE_XML_PATH = 0,
    }

    /// <summary>
    /// 洞口标注内容
    /// </summary>
    public enum EDimItemType
    {
        /// <summary>
        /// GetDimText treats None, or any other unmatched value, by returning the stored size text
        /// instead of building new text.
        /// </summary>
        None = 0,
        E_OnlyLength = 1,
        E_OnlyWidth = 2,
        E_Size = 3,
    }
}
