// Stand-in for the maker's HYView library (checks that a command runs in a usable view): not the real code.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Controls;

namespace HYView
{
    public enum CmdViewType
    {
        Structure3DView
    }

    public static class SwitchView
    {
        /// <summary>Succeeded when the active view is a plan view with a level; otherwise says so and fails.</summary>
        public static Result SetUsableView(CmdViewType type, ExternalCommandData data)
        {
            View view = data.Application.ActiveUIDocument.Document.ActiveView;
            if (view is ViewPlan viewPlan && viewPlan.GenLevel != null)
            {
                return Result.Succeeded;
            }
            HYMessageBox.Show("请在平面视图中运行此命令");
            return Result.Failed;
        }
    }
}
