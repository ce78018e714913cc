/*
 * Confirmation dialog for marking openings that shows the active view's name; the caller acts on
 * its OK or Cancel result.
 */
using Autodesk.Revit.UI;
using Structure_OpeningCommon.Public;

namespace Structure_OpeningCreate.ConfigForm
{
    /// <summary>
    /// 开洞标注：确认对当前视图的开洞进行标注
    /// </summary>
    public partial class OpeningSignForm : ConfigDataBaseForm
    {
        public OpeningSignForm(UIDocument uiDoc)
        {
            InitializeComponent();
            lbViewInfo.Text = "当前视图：" + uiDoc.ActiveView.Name + "\r\n将列出本视图中的开洞，供标注使用。";
        }
    }
}
