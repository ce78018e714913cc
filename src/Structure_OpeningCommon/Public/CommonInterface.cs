/*
 * Shared helpers for the opening tools: finding or creating a line style, formatting foot lengths
 * as millimetre text, rolling back a transaction after a failure, listing loaded linked documents,
 * zooming the active view to an opening picked in a report, and sending Esc to a window through
 * user32 calls. The helpers keep no state of their own, and the ones that change the document open
 * their own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HYCodeBase.Math;
using Structure_OpeningCommon.DbOpening;

namespace Structure_OpeningCommon.Public
{
    /// <summary>
    /// 开洞公共功能
    /// </summary>
    public static class CommonInterface
    {
        private const int WM_SETFOCUS = 7;
        private const byte VK_ESCAPE = 0x1B;

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 获取线型(线的子类别)，不存在时按颜色与线宽创建
        /// </summary>
        public static GraphicsStyle GetLineStyle(Document doc, string name, Color color, int weight)
        {
            Category lines = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            // An existing subcategory is returned as found; color and weight are applied only when
            // the subcategory is created here.
            if (lines.SubCategories.Contains(name))
            {
                return lines.SubCategories.get_Item(name).GetGraphicsStyle(GraphicsStyleType.Projection);
            }
            Transaction tran = new Transaction(doc, "创建开洞线型");
            try
            {
                tran.Start();
                Category style = doc.Settings.Categories.NewSubcategory(lines, name);
                style.LineColor = color;
                style.SetLineWeight(weight, GraphicsStyleType.Projection);
                tran.Commit();
                return style.GetGraphicsStyle(GraphicsStyleType.Projection);
            }
            catch (Exception)
            {
                RollBackIfStarted(tran);
                // Null means the subcategory could not be made and nothing was kept.
                return null;
            }
        }

        /// <summary>
        /// 英尺换算为整毫米文字
        /// </summary>
        public static string ToMMText(double feet)
        {
            // The "0" format rounds to whole millimetres, so 304.8 becomes "305".
            return UnitUtility.FeetToMM(feet).ToString(ConstFieldName.StrAfterFloatingPoint);
        }

        /// <summary>
        /// 出错时回滚仍在进行的事务
        /// </summary>
        public static void RollBackIfStarted(Transaction tran)
        {
            // Rolling back is only valid while the transaction is still started; after a commit or
            // an earlier rollback this does nothing.
            if (tran.GetStatus() == TransactionStatus.Started)
            {
                tran.RollBack();
            }
        }

        /// <summary>
        /// 获取全部链接文档
        /// </summary>
        public static List<Document> GetLinkDocs(Document doc)
        {
            // Links whose document is not loaded return null and are dropped.
            return new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Select(link => link.GetLinkDocument()).Where(linkDoc => linkDoc != null).ToList();
        }

        /// <summary>
        /// 双击报表行：选中洞口预览并缩放到洞口位置
        /// </summary>
        public static void DoubleClick2Location(DbOpeningBase opening, UIDocument uiDoc)
        {
            if (opening == null)
            {
                return;
            }
            List<ElementId> ids = new List<ElementId>();
            // If the group no longer exists the selection is cleared, because an empty list is
            // still set.
            if (uiDoc.Document.GetElement(opening.m_idModelGroup) != null)
            {
                ids.Add(opening.m_idModelGroup);
            }
            uiDoc.Selection.SetElementIds(ids);
            // Zooming happens only when the active view is open as a UI view; the selection is
            // changed either way.
            UIView view = uiDoc.GetOpenUIViews().FirstOrDefault(v => v.ViewId == uiDoc.ActiveView.Id);
            XYZ position = opening.m_profile.m_position;
            // The zoom window is a 20 by 20 foot square in plan around the opening centre: a
            // centre at (100,50,z) gives corners (90,40,z) and (110,60,z).
            XYZ range = new XYZ(10, 10, 0);
            view?.ZoomAndCenterRectangle(position - range, position + range);
        }

        /// <summary>
        /// 让窗口获得焦点并模拟按下Esc，结束Revit中的选择
        /// </summary>
        public static void KeyEsc(IntPtr hwnd)
        {
            SendMessage(hwnd, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            // Flag 0 presses the key and flag 2 releases it, so the pair makes one full Esc
            // keystroke that goes to whatever holds focus after WM_SETFOCUS.
            keybd_event(VK_ESCAPE, 0, 0, 0);
            keybd_event(VK_ESCAPE, 0, 2, 0);
        }
    }
}
