/*
 * Lets the user choose how openings are selected: by box, by level or for the whole project. The
 * constructor preselects one radio button from an ESelectModel name. The caller reads the choice
 * through the three Is properties after the dialog closes.
 */
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.Public;

namespace Structure_OpeningCreate.ConfigForm
{
    /// <summary>
    /// 开洞选择方式：框选、按楼层、整个项目
    /// </summary>
    public partial class OpeningSelectForm : ConfigDataBaseForm
    {
        /// <summary>
        /// 框选
        /// </summary>
        public bool IsSelectBox => rbSelectBox.Checked;

        /// <summary>
        /// 按楼层
        /// </summary>
        public bool IsSelectLevel => rbSelectLevel.Checked;

        /// <summary>
        /// 整个项目
        /// </summary>
        public bool IsSelectProject => rbSelectProject.Checked;

        /// <param name="selectModel">ESelectModel的名称，其他值按框选处理</param>
        public OpeningSelectForm(string selectModel)
        {
            InitializeComponent();
            // The match is exact and case-sensitive against the member name. For example, "LEVEL"
            // checks by level, while "Level", null or any other text falls through to box
            // selection.
            if (selectModel == nameof(ESelectModel.LEVEL))
            {
                rbSelectLevel.Checked = true;
            }
            else if (selectModel == nameof(ESelectModel.WHOLE_PROJECT))
            {
                rbSelectProject.Checked = true;
            }
            else
            {
                rbSelectBox.Checked = true;
            }
        }
    }
}
