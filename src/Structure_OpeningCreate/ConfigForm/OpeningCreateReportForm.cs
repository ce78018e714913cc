/*
 * Shows precomputed opening results in two grids, one per tab, so the user can review them, tick
 * the ones to build and leave with that list. The caller builds the form, hands it four result
 * lists through TranslateOpeningDataToForm, fills the grids with SetOpeningData2DataGridView() and
 * then shows it. btnCreate_Click gathers the ticked rows of the current tab into
 * m_lstNeedCreate3DOpening, sets m_bIsCreateOpening and closes; the caller then reads
 * GetNeedCrate3DOpeningData. On the first tab, the width in tbMergContext decides which rows can
 * be ticked. Closing saves the window position to an XML file and sends Esc to the Revit window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.Controls;
using HYCodeBase.WinForm;
using HYCodeBase.Math;

using Structure_OpeningCommon.Public;
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.DbOpening;
using Structure_OpeningCommon.OpeningProfile;

using static Structure_OpeningCommon.Public.ConstFieldName;

namespace Structure_OpeningCreate.ConfigForm
{
    /// <summary>
    /// 基于预留孔报表结果开洞
    /// </summary>
    public class OpeningCreateReportForm : Structure_OpeningCommon.Public.ConfigDataBaseForm
    {
        /// <summary>
        /// 窗口最大化和默认大小
        /// </summary>
        private int m_nReportFormWidthMax; // 窗口宽度
        /// <summary>
        /// Narrow width and default height. The constructor derives them from 340 and 550 scaled by
        /// DPI; they are used for the first size and when btnNext collapses the form.
        /// </summary>
        private int m_nReportFormWidthMin;
        private int m_nReportFormHeightMin;

        /// <summary>
        /// 筛选过的结果集
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstNoWoringStruOpening = new LinkedList<DbOpeningBase>(); // 无碰撞结构专业开洞集合
        private LinkedList<DbOpeningBase> m_lstNoWoringBldOpening = new LinkedList<DbOpeningBase>(); // 无碰撞建筑专业开洞集合
        /// <summary>
        /// The two colliding lists are shown with ticking allowed. The two non-colliding lists are
        /// shown ticked off and locked (see SetOpeningData2DataGridView()).
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstWoringStruOpening = new LinkedList<DbOpeningBase>(); // 有碰撞结构专业开洞集合 
        private LinkedList<DbOpeningBase> m_lstWoringBldOpening = new LinkedList<DbOpeningBase>(); // 有碰撞建筑专业开洞集合

        /// <summary>
        /// 最终勾选的开洞
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstNeedCreate3DOpening = new LinkedList<DbOpeningBase>();

        /// <summary>
        /// Revit文档
        /// </summary>
        private UIDocument m_uiDoc;

        /// <summary>
        /// 窗口缩放相关
        /// </summary>
        private double m_nDpiScaleX = 1.0;
        /// <summary>
        /// Both start at 1.0 and are passed by ref to WinDPIManager.GetWinFormXYDpi in the
        /// constructor.
        /// </summary>
        private double m_nDpiScaleY = 1.0;

        /// <summary>
        /// 对齐开洞命名用
        /// </summary>
        private string m_strOpeningSpecialty;
        /// <summary>
        /// Threshold for IsChangdao: a first-tab row can be ticked when any X-separated part of its
        /// opening-size text is at least this value. It is shown in tbMergContext and updated by
        /// TbMergContext_Leave.
        /// </summary>
        private int m_nDfInteWidth = 300; // 开洞合并时的正整数的默认宽度边界
        /// <summary>
        /// Virtual-key code sent twice by HideWindow, as a press and a release.
        /// </summary>
        private const int VK_ESCAPE = 0x1B; // Esc键
        /// <summary>
        /// Message sent to the Revit window handle in HideWindow before the simulated key.
        /// </summary>
        private const int WM_SETFOCUS = 7;
        /// <summary>
        /// Win32 keyboard input, used only to press and release Esc in HideWindow.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo); // 进行相关消息传递
        /// <summary>
        /// Used only to send WM_SETFOCUS to m_hWndRevit.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam); // 发送窗口消息
        /// <summary>
        /// Revit main window supplied by the caller; HideWindow targets it with the focus message.
        /// </summary>
        private WindowHandle m_hWndRevit;
        /// <summary>
        /// Set to true only by btnCreate_Click, after at least one row is ticked. Closing with
        /// Cancel, Esc or the window button leaves it false.
        /// </summary>
        public bool m_bIsCreateOpening;
        /// <summary>
        /// Set in OpeningCreateReportForm_FormClosed after the position file has been saved.
        /// </summary>
        public bool m_bFormClose;   // 窗体是否已关闭
        /// <summary>
        /// Per-user position file that SetFormLocation is given and that
        /// OpeningCreateReportForm_FormClosed writes.
        /// </summary>
        private string strPath; // Xml文件的存放路径
        /// <summary>
        /// The grids start empty. The caller must call TranslateOpeningDataToForm and then
        /// SetOpeningData2DataGridView() before the user sees any rows.
        /// </summary>
        public OpeningCreateReportForm(UIDocument uiDoc, WindowHandle _hWndRevit, string openingSpecialty)
        {
            strPath = WelviVio.LIB.Product.UserDataLocation + @"\Structure_OpeningCreate\RptOpeningFormLocation.xml";
            m_uiDoc = uiDoc;
            m_hWndRevit = _hWndRevit;
            // Controls must exist before the location, grid settings and sizes below are applied
            // to them.
            InitializeComponent();
            m_strOpeningSpecialty = openingSpecialty;
            // Same file that OpeningCreateReportForm_FormClosed writes X and Y into, so the form
            // can reopen where it was closed.
            SetFormLocation(strPath);
            dgOpeningData.RowHeadersVisible = false;   // 设置对表格的边框是否可见
            dgOpeningData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;     // 设置表格的选择方式
            dgNoOpeningData.RowHeadersVisible = false;
            dgNoOpeningData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            WinDPIManager.GetWinFormXYDpi(ref m_nDpiScaleX, ref m_nDpiScaleY);
            // At a scale of 1.5 this gives a wide width of 1350, a narrow width of 510 and a
            // height of 825 pixels.
            m_nReportFormWidthMax = Convert.ToInt32(900 * m_nDpiScaleX);
            m_nReportFormWidthMin = Convert.ToInt32(340 * m_nDpiScaleX);
            m_nReportFormHeightMin = Convert.ToInt32(550 * m_nDpiScaleY);
            // Starts narrow, matching the ">>" text that btnNext receives in InitializeComponent.
            Width = m_nReportFormWidthMin;
            Height = m_nReportFormHeightMin;
            tbMergContext.Text = m_nDfInteWidth.ToString();
            // Layout and column widths are applied once here; afterwards UiResize repeats both on
            // every resize.
            AdjustButton();
            ResizeDataGridView();
        }


        /// <summary>
        /// 将开洞数据传递给数据体
        /// </summary>
        public void TranslateOpeningDataToForm(LinkedList<DbOpeningBase> lstNoWoringStruOpening,
                                               LinkedList<DbOpeningBase> lstNoWoringBldOpening,
                                               LinkedList<DbOpeningBase> lstWoringStruOpening,
                                               LinkedList<DbOpeningBase> lstWoringBldOpening)
        {
            // Lists are kept by reference and replace the empty defaults. This must happen before
            // SetOpeningData2DataGridView(), which reads these fields.
            m_lstNoWoringStruOpening = lstNoWoringStruOpening;
            m_lstNoWoringBldOpening = lstNoWoringBldOpening;
            m_lstWoringStruOpening = lstWoringStruOpening;
            m_lstWoringBldOpening = lstWoringBldOpening;
        }

        /// <summary>
        /// 窗口放大缩小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNextButton_Click(object sender, EventArgs e)
        {
            // The button text is the only record of the mode: ">>" means narrow.
            // ResizeDataGridView reads the same text. Changing Width raises Resize, so UiResize
            // re-lays out the controls and columns.
            if (btnNext.Text == ">>")
            {
                btnNext.Text = "<<";
                // Widening keeps the current height; collapsing also restores the default height.
                Width = m_nReportFormWidthMax;
            }
            else
            {
                btnNext.Text = ">>";
                Width = m_nReportFormWidthMin;
                Height = m_nReportFormHeightMin;
            }
        }

        /// <summary>
        /// 调整按钮
        /// </summary>
        private void AdjustButton()
        {
            // When the form is narrow, the right button panel overlaps the left one horizontally.
            // The two panels are then stacked, plMergButton above plButton; otherwise both sit in
            // one row at btnNext's height.
            if (plButton.Left < plMergButton.Right)
            {
                plMergButton.Location = new System.Drawing.Point(plMergButton.Location.X, btnNext.Location.Y - plButton.Height);
                plButton.Location = new System.Drawing.Point(plMergButton.Location.X, btnNext.Location.Y);
            }
            else
            {
                plMergButton.Location = new System.Drawing.Point(plMergButton.Location.X, btnNext.Location.Y);
                plButton.Location = new System.Drawing.Point(btnNext.Location.X - plButton.Width, btnNext.Location.Y);
            }
            // On the first tab plMerg sits just above the buttons, and the tab control ends at
            // plMerg's top. On the second tab plMerg is hidden, so the tab control reaches down to
            // plMergButton.
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                plMerg.Location = new System.Drawing.Point(plMerg.Location.X, plMergButton.Location.Y - plButton.Height - 3);
                tabControlConfigOpening.Height = plMerg.Top - tabControlConfigOpening.Top;
            }
            else
            {
                tabControlConfigOpening.Height = plMergButton.Top - tabControlConfigOpening.Top;
            }
        }

        /// <summary>
        /// 重构窗口事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UiResize(object sender, EventArgs e)
        {
            // Wired to Resize. It runs for user resizes and for every Width or Height change made
            // in code.
            AdjustButton();
            ResizeDataGridView();
        }

        /// <summary>
        /// 调整列宽
        /// </summary>
        private void ResizeDataGridView()
        {
            // Narrow mode (">>") uses a unit of width/8. For example, at width 340 the unit is
            // 42.5: columns 0, 1, 3 and 4 get 34, column 5 gets 60 and column 9 gets 153. Columns
            // 6, 7, 8, 10 and 11 are hidden, and column 2 keeps its designer width.
            bool bIsVisible = true;
            double nFormWidth = Width;
            if (btnNext.Text == ">>")
            {
                bIsVisible = false;
                double tempWidth = nFormWidth / 8;
                if (dgOpeningData.ColumnCount > 8)
                {
                    dgOpeningData.Columns[0].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[1].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[3].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[4].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[5].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgOpeningData.Columns[9].Width = Convert.ToInt32(tempWidth * 3.6);
                }
                if (dgNoOpeningData.ColumnCount > 8)
                {
                    dgNoOpeningData.Columns[0].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[1].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[3].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[4].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[5].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgNoOpeningData.Columns[9].Width = Convert.ToInt32(tempWidth * 3.6);
                }
            }
            else
            {
                // Wide mode uses a unit of width/20. At width 900 the unit is 45, giving 36, 63,
                // 135 and 180 for the 0.8, 1.4, 3 and 4 factors. Column 3 keeps its width here.
                double tempWidth = nFormWidth / 20;
                if (dgNoOpeningData.ColumnCount > 10)
                {
                    dgOpeningData.Columns[0].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[1].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[2].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[4].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgOpeningData.Columns[5].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgOpeningData.Columns[6].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgOpeningData.Columns[7].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgOpeningData.Columns[8].Width = Convert.ToInt32(tempWidth * 3);
                    dgOpeningData.Columns[9].Width = Convert.ToInt32(tempWidth * 3);
                    dgOpeningData.Columns[10].Width = Convert.ToInt32(tempWidth * 3);
                    dgOpeningData.Columns[11].Width = Convert.ToInt32(tempWidth * 4);
                }
                if (dgNoOpeningData.ColumnCount > 10)
                {
                    dgNoOpeningData.Columns[0].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[1].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[2].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[4].Width = Convert.ToInt32(tempWidth * 0.8);
                    dgNoOpeningData.Columns[5].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgNoOpeningData.Columns[6].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgNoOpeningData.Columns[7].Width = Convert.ToInt32(tempWidth * 1.4);
                    dgNoOpeningData.Columns[8].Width = Convert.ToInt32(tempWidth * 3);
                    dgNoOpeningData.Columns[9].Width = Convert.ToInt32(tempWidth * 3);
                    dgNoOpeningData.Columns[10].Width = Convert.ToInt32(tempWidth * 3);
                    dgNoOpeningData.Columns[11].Width = Convert.ToInt32(tempWidth * 4);
                }
            }
            // Both grids have 12 columns from InitializeComponent, so the count guards pass once
            // the designer has run.
            if (dgOpeningData.ColumnCount > 10)
            {
                dgOpeningData.Columns[6].Visible = bIsVisible;
                dgOpeningData.Columns[7].Visible = bIsVisible;
                dgOpeningData.Columns[8].Visible = bIsVisible;
                dgOpeningData.Columns[10].Visible = bIsVisible;
                dgOpeningData.Columns[11].Visible = bIsVisible;
            }
            if (dgNoOpeningData.ColumnCount > 10)
            {
                dgNoOpeningData.Columns[6].Visible = bIsVisible;
                dgNoOpeningData.Columns[7].Visible = bIsVisible;
                dgNoOpeningData.Columns[8].Visible = bIsVisible;
                dgNoOpeningData.Columns[10].Visible = bIsVisible;
                dgNoOpeningData.Columns[11].Visible = bIsVisible;
            }
        }


        /// <summary>
        /// 将开洞数据输出数据途中
        /// </summary>
        public void SetOpeningData2DataGridView()
        {
            // The colliding lists go in with ticking allowed and the non-colliding lists go in
            // locked. The first two calls fill dgOpeningData and the last two fill
            // dgNoOpeningData. Because each call continues numbering from the grid's row count,
            // the rows in each grid are numbered consecutively in this call order.
            SetOpeningData2DataGridView(m_lstWoringStruOpening, "开洞未合并结果", true);
            SetOpeningData2DataGridView(m_lstNoWoringStruOpening, "开洞未合并结果", false);
            SetOpeningData2DataGridView(m_lstWoringBldOpening, "开洞无碰撞结果", true);
            SetOpeningData2DataGridView(m_lstNoWoringBldOpening, "开洞无碰撞结果", false);
        }

        /// <summary>
        /// 将开洞数据输出至数据途中
        /// </summary>
        /// <param name="lstDbOpening"></param>
        /// <param name="strTabName"></param>
        /// <param name="bIsAllowCheck"></param>
        public void SetOpeningData2DataGridView(LinkedList<DbOpeningBase> lstDbOpening, string strTabName, bool bIsAllowCheck)
        {
            // Numbering continues after the openings named by the specialty text that the
            // document already holds, and after the rows already in the grid. With 5 counted and
            // an empty grid, the first row gets the specialty text followed by 6.
            int tempNum = OpeningRegistry.OpeningNameCounter.CountOpenings(m_uiDoc.Document, m_strOpeningSpecialty) + 1;
            DataGridView dgResult;
            // Only this exact tab text selects dgOpeningData; any other text goes to
            // dgNoOpeningData.
            if (strTabName == "开洞未合并结果")
            {
                dgResult = dgOpeningData;
            }
            else
            {
                dgResult = dgNoOpeningData;
            }
            // AllowUserToAddRows is still false at this point (from the designer or the end of a
            // previous call), so RowCount counts only real rows.
            tempNum += dgResult.RowCount;
            // With the new-row placeholder switched on, a freshly added row sits at RowCount - 2,
            // the placeholder being last. The order value passed to Rows.Add is RowCount before
            // the add, so it counts from 1: an empty grid gives 1.
            dgResult.AllowUserToAddRows = true;
            foreach (DbOpeningBase dbOpening in lstDbOpening)
            {
                // Openings in the ICLOUD_KILL state get no row and use no number.
                if (dbOpening.m_eOpeningState != EOpeningState.ICLOUD_KILL)
                {
                    string strOpeningLocationX = dbOpening.m_strAxisX;
                    string strOpeningLocationY = dbOpening.m_strAxisY;
                    string strOpeningLocationZ = dbOpening.m_strFloorPlan;
                    // Enum values index the display string tables, so the enum order and the table
                    // order must match.
                    string strHostObject = StrHostObj.m_strHostObj[(int)dbOpening.m_eHostObject];
                    string strCutObject = StrCutObj.m_strCutObj[(int)dbOpening.m_eCutObject];
                    string strCutOpeningWidth = string.Empty;
                    // For a rectangular wall opening whose cut object is BREAK_THROUGH, CUT or
                    // FILL, the cut column shows the profile's m_cutHeight converted from feet to
                    // millimetres with the StrAfterFloatingPoint format. Every other opening uses
                    // GetCutSize(false).
                    if ((dbOpening.m_eCutObject == ECutObject.BREAK_THROUGH ||
                        dbOpening.m_eCutObject == ECutObject.CUT ||
                        dbOpening.m_eCutObject == ECutObject.FILL) && dbOpening is DbRectWallOpening)
                    {
                        strCutOpeningWidth = UnitUtility.FeetToMM(((dbOpening.m_profile as OpeningProfileRect).m_cutHeight)).ToString(StrAfterFloatingPoint);
                    }
                    else
                    {
                        strCutOpeningWidth = dbOpening.GetCutSize(false);
                    }

                    string strOpeningWidth = dbOpening.GetOpeningSize(false);
                    string strDesignDate = dbOpening.m_strDesignDate;
                    string strRemark = dbOpening.m_strRemark;
                    // Values follow the designer column order: tick, order, number, X, Y, host,
                    // cut type, floor, cut size, opening size, design date, remark.
                    dgResult.Rows.Add(true, dgResult.RowCount, m_strOpeningSpecialty + tempNum, strOpeningLocationX, strOpeningLocationY,
                        strHostObject, strCutObject, strOpeningLocationZ,
                        strCutOpeningWidth, strOpeningWidth, strDesignDate, strRemark);
                    // The shown number is also stored on the opening, so it stays with the object
                    // after the form closes.
                    dbOpening.m_strOpeningNumber = m_strOpeningSpecialty + tempNum;
                    // The row Tag carries the opening object. btnCreate_Click and the locate
                    // handlers read it back from here.
                    dgResult.Rows[dgResult.RowCount - 2].Tag = dbOpening;
                    if (bIsAllowCheck == false)
                    {
                        // This marker on cell 1 makes IsChangdao leave the row alone, including
                        // when TbMergContext_Leave re-runs it.
                        dgResult.Rows[dgResult.RowCount - 2].Cells[1].Tag = TAG_AE_NOT_CREATE;
                    }
                    // 结构专业不能勾选宽度与框架不满足筛选条件的开洞
                    if (strTabName == "开洞未合并结果" & bIsAllowCheck == true)
                    {
                        // First-tab rows with ticking allowed are ticked or locked by the width
                        // rule in IsChangdao.
                        IsChangdao(dgResult.Rows[dgResult.RowCount - 2]);
                    }
                    else if (bIsAllowCheck == false)
                    {
                        // Locked rows get the AE_EQUIPMENT tag, which the select-all and clear
                        // buttons skip.
                        dgResult.Rows[dgResult.RowCount - 2].Cells[0].Value = false;
                        dgResult.Rows[dgResult.RowCount - 2].Cells[0].ReadOnly = true;
                        dgResult.Rows[dgResult.RowCount - 2].Cells[0].Tag = AE_EQUIPMENT;
                    }
                    else
                    {
                        // Second-tab rows with ticking allowed start ticked and can be changed
                        // freely.
                        dgResult.Rows[dgResult.RowCount - 2].Cells[0].Value = true;
                        dgResult.Rows[dgResult.RowCount - 2].Cells[0].ReadOnly = false;
                    }
                    tempNum += 1;
                }
            }
            // Switching the placeholder off keeps later RowCount values and row loops limited to
            // real openings.
            dgResult.AllowUserToAddRows = false;
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpeningReportFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 全选开洞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Acts only on the grid of the current tab. A row with a null tag on cell 0 is not
            // equal to AE_EQUIPMENT, so it gets ticked.
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                foreach (DataGridViewRow row in dgOpeningData.Rows)
                {
                    if (((string)row.Cells[0].Tag) != AE_EQUIPMENT)
                    {
                        row.Cells[0].Value = true;
                    }
                }
            }
            else
            {
                foreach (DataGridViewRow row in dgNoOpeningData.Rows)
                {
                    if (((string)row.Cells[0].Tag) != AE_EQUIPMENT)
                    {
                        row.Cells[0].Value = true;
                    }
                }
            }
        }

        /// <summary>
        /// 清空开洞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearSelect_Click(object sender, EventArgs e)
        {
            // Mirror of btnSelectAll_Click: rows tagged AE_EQUIPMENT keep their value.
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                foreach (DataGridViewRow row in dgOpeningData.Rows)
                {
                    if (((string)row.Cells[0].Tag) != AE_EQUIPMENT)
                    {
                        row.Cells[0].Value = false;
                    }
                }
            }
            else
            {
                foreach (DataGridViewRow row in dgNoOpeningData.Rows)
                {
                    if (((string)row.Cells[0].Tag) != AE_EQUIPMENT)
                    {
                        row.Cells[0].Value = false;
                    }
                }
            }
        }

        /// <summary>
        /// 左键点击 跳转至开洞位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCheckOpening_Click(object sender, EventArgs e)
        {
            // Locates the opening of the first entry in SelectedRows; nothing happens when no row
            // is selected.
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                if (dgOpeningData.SelectedRows.Count > 0)
                {
                    Structure_OpeningCommon.Public.CommonInterface.DoubleClick2Location(dgOpeningData.Rows[dgOpeningData.SelectedRows[0].Index].Tag as DbOpeningBase, m_uiDoc);
                }
            }
            else
            {
                if (dgNoOpeningData.SelectedRows.Count > 0)
                {
                    Structure_OpeningCommon.Public.CommonInterface.DoubleClick2Location(dgNoOpeningData.Rows[dgNoOpeningData.SelectedRows[0].Index].Tag as DbOpeningBase, m_uiDoc);
                }
            }
        }

        /// <summary>
        /// 左键点击 根据当前被勾选的结果开洞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The remark column has a different name in each grid, so the name is switched along
            // with the grid.
            string strRemarkColumnName = "dgOpeningColumnRemark";
            DataGridView getResult;
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                getResult = dgOpeningData;
            }
            else
            {
                getResult = dgNoOpeningData;
                strRemarkColumnName = "dgNoOpeningColumnRemark";
            }
            // The list is cleared on every click, so a second click does not add rows twice.
            m_lstNeedCreate3DOpening.Clear();
            int tempNum = 1;
            foreach (DataGridViewRow row in getResult.Rows)
            {
                DbOpeningBase openingBase = row.Tag as DbOpeningBase;
                // A row whose remark cell is null is skipped entirely, even when it is ticked.
                // Every other row has its possibly edited remark copied back to its opening,
                // ticked or not.
                if (openingBase != null && row.Cells.Count != 0 && row.Cells[strRemarkColumnName].Value != null)
                {
                    string strTempRemark = row.Cells[strRemarkColumnName].Value.ToString();
                    openingBase.m_strRemark = strTempRemark;
                    if (row.Cells[0].Value != null && (bool)row.Cells[0].Value == true)
                    {
                        // Names restart at 1 on each click and follow row order among ticked rows
                        // only. For example, if rows 2 and 5 are ticked, they are named
                        // specialty-1 and specialty-2. This is separate from the number set while
                        // filling the grid.
                        openingBase.m_strOpeningName = m_strOpeningSpecialty + "-" + tempNum;
                        tempNum += 1;
                        m_lstNeedCreate3DOpening.AddLast(openingBase);
                    }
                }
            }
            // With nothing ticked, the form shows a message and stays open; otherwise it sets the
            // flag the caller checks and closes.
            if (m_lstNeedCreate3DOpening.Count == 0)
            {
                HYMessageBox.Show("至少选择一个开洞!");
                return;
            }
            else
            {
                m_bIsCreateOpening = true;
                Close();
            }
        }

        /// <summary>
        /// 将需要开洞的数据以列表的形式输出
        /// </summary>
        public LinkedList<DbOpeningBase> GetNeedCrate3DOpeningData()
        {
            // Returns the field itself, which holds the rows collected by the last
            // btnCreate_Click, or nothing if it never ran.
            return m_lstNeedCreate3DOpening;
        }

        /// <summary>
        /// 取消创建开洞
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without setting m_bIsCreateOpening, so the caller sees that no openings were
            // requested.
            Close();
        }

        /// <summary>
        /// 窗口切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControlConfigOpening_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The width threshold applies only to the first grid, so its panel is shown only on
            // that tab. AdjustButton then resizes the tab control to fill the freed space.
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                plMerg.Visible = true;
            }
            else
            {
                plMerg.Visible = false;
            }
            AdjustButton();
        }

        /// <summary>
        /// 只允许用户输入数字
        /// </summary>
        private void KeyPressCallBack(object sender, KeyPressEventArgs e)
        {
            // Lets backspace (8) and the characters 0 to 9 (48 to 57) through; every other typed
            // character is suppressed.
            if (e.KeyChar != (char)8)
            {
                if (((e.KeyChar < 48) || (e.KeyChar > 57)))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 开洞定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgOpeningData_CellDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A double-click on the column header gives a row index of -1.
            if (e.RowIndex < 0)
            {
                return;
            }
            Structure_OpeningCommon.Public.CommonInterface.DoubleClick2Location(dgOpeningData.Rows[e.RowIndex].Tag as DbOpeningBase, m_uiDoc);
        }

        /// <summary>
        /// 开洞定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgNoOpeningData_CellDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            Structure_OpeningCommon.Public.CommonInterface.DoubleClick2Location(dgNoOpeningData.Rows[e.RowIndex].Tag as DbOpeningBase, m_uiDoc);
        }

        /// <summary>
        /// 合并框架未更改时，不刷新，打断修改后，单位转换带来的误差使得刷新
        /// </summary>
        private void TbMergContext_Leave(object sender, EventArgs e)
        {
            // Empty text falls back to 300. When the value has not changed, the method returns
            // without touching the rows, so the user's own ticks survive.
            if (tbMergContext.Text == "")
            {
                tbMergContext.Text = "300";
            }
            if (m_nDfInteWidth.ToString() == tbMergContext.Text)
            {
                return;
            }
            // A new value re-runs IsChangdao over every first-grid row, which re-ticks or locks
            // each one. For example, raising the value from 300 to 400 locks a row showing
            // "350X200".
            m_nDfInteWidth = Convert.ToInt32(tbMergContext.Text);
            foreach (DataGridViewRow row in dgOpeningData.Rows)
            {
                IsChangdao(row);
            }
        }

        /// <summary>
        /// 满足宽度与洞口类型的开洞可勾选
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        private void IsChangdao(DataGridViewRow dataGridViewRow)
        {
            // 是否为预留洞口
            if ((string)dataGridViewRow.Cells[1].Tag == TAG_AE_NOT_CREATE)
            {
                // Rows marked TAG_AE_NOT_CREATE while filling the grid keep the tick state they
                // already have.
                return;
            }
            string widthContext = string.Empty;
            // The size text is read only while the first tab is selected.
            if (tabControlConfigOpening.SelectedIndex == 0)
            {
                widthContext = dataGridViewRow.Cells["dgOpeningColumnOpeningMaxWidth"].Value.ToString();
            }
            // 若开洞宽度及框架满足限制的合并距离，则勾选
            string[] strTemp = widthContext.Split('X');
            // One part at or above the threshold is enough. With a threshold of 300, "400X200" can
            // be ticked and "250X200" is locked.
            bool bIsChangdao = false;
            foreach (string str in strTemp)
            {
                uint temp = Convert.ToUInt32(str);
                if (temp >= m_nDfInteWidth)
                {
                    bIsChangdao = true;
                }
            }
            if (bIsChangdao)
            {
                // Tickable rows are ticked and tagged AE_CHANGDAO. Locked rows are unticked, made
                // read-only and tagged AE_EQUIPMENT, which the select-all and clear buttons skip.
                dataGridViewRow.Cells[0].Value = true;
                dataGridViewRow.Cells[0].ReadOnly = false;
                dataGridViewRow.Cells[0].Tag = AE_CHANGDAO;
            }
            else
            {
                dataGridViewRow.Cells[0].Value = false;
                dataGridViewRow.Cells[0].ReadOnly = true;
                dataGridViewRow.Cells[0].Tag = AE_EQUIPMENT;
            }
        }

        /// <summary>
        /// 实现窗口的隐藏
        /// </summary>
        private void HideWindow()
        {
            // 清空选择集并刷新视图
            List<Element> _list = new List<Element>();
            // An empty list clears Revit's selection, and the refresh redraws the view without the
            // highlight.
            Assist.RevitVersionFuncs.SetSelection(m_uiDoc.Selection, _list);
            m_uiDoc.RefreshActiveView();
            // In keybd_event a flag value of 0 sends a key press and 2 (key up) sends the release.
            int keyDownFlag = 0;
            int keyUpFlag = 2;

            // 使Revit窗口获得焦点
            SendMessage(m_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            // 模拟按下并放开Esc键
            keybd_event(VK_ESCAPE, 0, keyDownFlag, 0);
            keybd_event(VK_ESCAPE, 0, keyUpFlag, 0);
        }

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpeningCreateReportForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only the root element's X and Y attributes are written. An existing file is loaded
            // and updated; a missing file is created with a ConfigLocation root.
            XmlDocument xmlDoc = new XmlDocument();//声明XmlDocument对象
            if (File.Exists(strPath))   // 如果设置文件夹下存在该文件
            {
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.IgnoreComments = true;
                XmlReader xmlReader = XmlReader.Create(strPath, xmlReaderSettings);
                xmlDoc.Load(xmlReader);
                XmlElement rootElem = xmlDoc.DocumentElement;
                rootElem.SetAttribute("X", Location.X.ToString());
                rootElem.SetAttribute("Y", Location.Y.ToString());
                // The reader holds the file open, so it must be closed before Save writes to the
                // same path.
                xmlReader.Close();
            }
            else    // 如果设置文件不存在
            {
                // The folder under the user data location may not exist on first use.
                string strPathDir = Path.GetDirectoryName(strPath);
                if (!Directory.Exists(strPathDir))
                {
                    Directory.CreateDirectory(strPathDir);
                }
                //  创建xml声明部分，即: <?xml version="1.0" encoding="utf-8" ?>
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);

                //  加入到 xml 文档中。
                xmlDoc.AppendChild(xmldecl);

                //节点编辑
                XmlElement root = xmlDoc.CreateElement("ConfigLocation");// 创建根节点，以配置对象的名称来建立
                xmlDoc.AppendChild(root);   // 最终将子节点==>根节点 加入到Document对象中

                root.SetAttribute("X", Location.X.ToString());  // 属性X，内容为配置窗体的横坐标
                root.SetAttribute("Y", Location.Y.ToString());  // 属性y，内容为配置窗体的纵坐标
            }
            // The file is saved before HideWindow, so the position is stored even if the focus
            // steps that follow fail.
            xmlDoc.Save(strPath);
            m_bFormClose = true;
            HideWindow();
        }

        /// <summary>
        /// 快捷键逃出窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpeningCreateReportForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so Esc reaches this handler even while a
            // grid has focus. Any exception raised during Close is swallowed here.
            try
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Escape:
                        Close();
                        break;
                    default:
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 重写窗口销毁函数
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: components is disposed only when disposing and when it
            // is set.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeningCreateReportForm));
            btnCancel = new System.Windows.Forms.Button();
            btnSelect = new System.Windows.Forms.Button();
            plButton = new System.Windows.Forms.Panel();
            btnNext = new System.Windows.Forms.Button();
            btnClearSelect = new System.Windows.Forms.Button();
            btnSelectAll = new System.Windows.Forms.Button();
            plMergButton = new System.Windows.Forms.Panel();
            plMerg = new System.Windows.Forms.Panel();
            tbMergContext = new System.Windows.Forms.TextBox();
            lbMergContext = new System.Windows.Forms.Label();
            tabControlConfigOpening = new System.Windows.Forms.TabControl();
            tpStrOpeningData = new System.Windows.Forms.TabPage();
            dgOpeningData = new System.Windows.Forms.DataGridView();
            tpArchOpeningData = new System.Windows.Forms.TabPage();
            dgNoOpeningData = new System.Windows.Forms.DataGridView();
            dgOpeningColumnSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dgOpeningColumnOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnOpeningNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnLocationX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnLocationY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnBearObject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnCutObject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnFloorPlan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnCutSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnOpeningMaxWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnDesignDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgOpeningColumnRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            dgNoOpeningColumnOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnOpeningNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnLocationX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnLocationY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnBearObject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnCutObject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnFloorPlan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnCutSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnOpeningSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnDesignDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dgNoOpeningColumnRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            plButton.SuspendLayout();
            plMergButton.SuspendLayout();
            plMerg.SuspendLayout();
            tabControlConfigOpening.SuspendLayout();
            tpStrOpeningData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgOpeningData).BeginInit();
            tpArchOpeningData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgNoOpeningData).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(93, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(63, 22);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnSelect
            // 
            btnSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnSelect.Location = new System.Drawing.Point(5, 4);
            btnSelect.Name = "btnSelect";
            btnSelect.Size = new System.Drawing.Size(63, 22);
            btnSelect.TabIndex = 1;
            btnSelect.Text = "开洞";
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += new System.EventHandler(btnCreate_Click);
            // 
            // plButton
            // 
            plButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            plButton.Controls.Add(btnCancel);
            plButton.Controls.Add(btnSelect);
            plButton.Location = new System.Drawing.Point(556, 256);
            plButton.Name = "plButton";
            plButton.Size = new System.Drawing.Size(261, 35);
            plButton.TabIndex = 6;
            // 
            // btnNext
            // 
            btnNext.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnNext.Location = new System.Drawing.Point(823, 259);
            btnNext.Name = "btnNext";
            btnNext.Size = new System.Drawing.Size(32, 22);
            btnNext.TabIndex = 8;
            btnNext.Text = ">>";
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += new System.EventHandler(btnNextButton_Click);
            // 
            // btnClearSelect
            // 
            btnClearSelect.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnClearSelect.Location = new System.Drawing.Point(91, 2);
            btnClearSelect.Name = "btnClearSelect";
            btnClearSelect.Size = new System.Drawing.Size(63, 22);
            btnClearSelect.TabIndex = 1;
            btnClearSelect.Text = "清空";
            btnClearSelect.UseVisualStyleBackColor = true;
            btnClearSelect.Click += new System.EventHandler(btnClearSelect_Click);
            // 
            // btnSelectAll
            // 
            btnSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSelectAll.Location = new System.Drawing.Point(7, 2);
            btnSelectAll.Name = "btnSelectAll";
            btnSelectAll.Size = new System.Drawing.Size(63, 22);
            btnSelectAll.TabIndex = 0;
            btnSelectAll.Text = "全选";
            btnSelectAll.UseVisualStyleBackColor = true;
            btnSelectAll.Click += new System.EventHandler(btnSelectAll_Click);
            // 
            // plMergButton
            // 
            plMergButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            plMergButton.Controls.Add(btnClearSelect);
            plMergButton.Controls.Add(btnSelectAll);
            plMergButton.Location = new System.Drawing.Point(4, 254);
            plMergButton.Name = "plMergButton";
            plMergButton.Size = new System.Drawing.Size(183, 29);
            plMergButton.TabIndex = 5;
            // 
            // plMerg
            // 
            plMerg.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            plMerg.Controls.Add(tbMergContext);
            plMerg.Controls.Add(lbMergContext);
            plMerg.Location = new System.Drawing.Point(4, 224);
            plMerg.Name = "plMerg";
            plMerg.Size = new System.Drawing.Size(229, 29);
            plMerg.TabIndex = 10;
            // 
            // tbMergContext
            // 
            tbMergContext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbMergContext.Location = new System.Drawing.Point(116, 3);
            tbMergContext.Name = "tbMergContext";
            tbMergContext.Size = new System.Drawing.Size(107, 21);
            tbMergContext.TabIndex = 1;
            tbMergContext.KeyPress += KeyPressCallBack;
            tbMergContext.Leave += TbMergContext_Leave;
            // 
            // lbMergContext
            // 
            lbMergContext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbMergContext.AutoSize = true;
            lbMergContext.Location = new System.Drawing.Point(9, 9);
            lbMergContext.Name = "lbMergContext";
            lbMergContext.Size = new System.Drawing.Size(113, 12);
            lbMergContext.TabIndex = 0;
            lbMergContext.Text = "与洞口框架边界距离：";
            // 
            // tabControlConfigOpening
            // 
            tabControlConfigOpening.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControlConfigOpening.Controls.Add(tpStrOpeningData);
            tabControlConfigOpening.Controls.Add(tpArchOpeningData);
            tabControlConfigOpening.Location = new System.Drawing.Point(0, 0);
            tabControlConfigOpening.Name = "tabControlConfigOpening";
            tabControlConfigOpening.SelectedIndex = 0;
            tabControlConfigOpening.Size = new System.Drawing.Size(864, 221);
            tabControlConfigOpening.TabIndex = 11;
            tabControlConfigOpening.Tag = "";
            tabControlConfigOpening.SelectedIndexChanged += tabControlConfigOpening_SelectedIndexChanged;
            // 
            // tpStrOpeningData
            // 
            tpStrOpeningData.Controls.Add(dgOpeningData);
            tpStrOpeningData.Location = new System.Drawing.Point(4, 22);
            tpStrOpeningData.Name = "tpStrOpeningData";
            tpStrOpeningData.Padding = new System.Windows.Forms.Padding(3);
            tpStrOpeningData.Size = new System.Drawing.Size(856, 195);
            tpStrOpeningData.TabIndex = 0;
            tpStrOpeningData.Text = "开洞未合并结果";
            tpStrOpeningData.UseVisualStyleBackColor = true;
            // 
            // dgOpeningData
            // 
            dgOpeningData.AllowUserToAddRows = false;
            dgOpeningData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgOpeningData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgOpeningData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { dgOpeningColumnSelect, dgOpeningColumnOrder, dgOpeningColumnOpeningNumber, dgOpeningColumnLocationX, dgOpeningColumnLocationY, dgOpeningColumnBearObject, dgOpeningColumnCutObject, dgOpeningColumnFloorPlan, dgOpeningColumnCutSize, dgOpeningColumnOpeningMaxWidth, dgOpeningColumnDesignDate, dgOpeningColumnRemark });
            dgOpeningData.Location = new System.Drawing.Point(3, 3);
            dgOpeningData.Name = "dgOpeningData";
            dgOpeningData.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgOpeningData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dgOpeningData.Size = new System.Drawing.Size(852, 191);
            dgOpeningData.TabIndex = 2;
            dgOpeningData.TabStop = false;
            dgOpeningData.CellMouseDoubleClick += dgOpeningData_CellDoubleClick;
            // 
            // tpArchOpeningData
            // 
            tpArchOpeningData.Controls.Add(dgNoOpeningData);
            tpArchOpeningData.Location = new System.Drawing.Point(4, 22);
            tpArchOpeningData.Name = "tpArchOpeningData";
            tpArchOpeningData.Padding = new System.Windows.Forms.Padding(3);
            tpArchOpeningData.Size = new System.Drawing.Size(856, 195);
            tpArchOpeningData.TabIndex = 1;
            tpArchOpeningData.Text = "开洞无碰撞结果";
            tpArchOpeningData.UseVisualStyleBackColor = true;
            // 
            // dgNoOpeningData
            // 
            dgNoOpeningData.AllowUserToAddRows = false;
            dgNoOpeningData.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgNoOpeningData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgNoOpeningData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Check, dgNoOpeningColumnOrder, dgNoOpeningColumnOpeningNumber, dgNoOpeningColumnLocationX, dgNoOpeningColumnLocationY, dgNoOpeningColumnBearObject, dgNoOpeningColumnCutObject, dgNoOpeningColumnFloorPlan, dgNoOpeningColumnCutSize, dgNoOpeningColumnOpeningSize, dgNoOpeningColumnDesignDate, dgNoOpeningColumnRemark });
            dgNoOpeningData.Location = new System.Drawing.Point(-1, 0);
            dgNoOpeningData.MultiSelect = false;
            dgNoOpeningData.Name = "dgNoOpeningData";
            dgNoOpeningData.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgNoOpeningData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            dgNoOpeningData.Size = new System.Drawing.Size(850, 211);
            dgNoOpeningData.TabIndex = 1;
            dgNoOpeningData.TabStop = false;
            dgNoOpeningData.CellMouseDoubleClick += dgNoOpeningData_CellDoubleClick;
            // 
            // dgOpeningColumnSelect
            // 
            dgOpeningColumnSelect.HeaderText = "";
            dgOpeningColumnSelect.Name = "dgOpeningColumnSelect";
            dgOpeningColumnSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            dgOpeningColumnSelect.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            dgOpeningColumnSelect.Width = 30;
            // 
            // dgOpeningColumnOrder
            // 
            dgOpeningColumnOrder.HeaderText = "";
            dgOpeningColumnOrder.Name = "dgOpeningColumnOrder";
            dgOpeningColumnOrder.ReadOnly = true;
            dgOpeningColumnOrder.Width = 30;
            // 
            // dgOpeningColumnOpeningNumber
            // 
            dgOpeningColumnOpeningNumber.HeaderText = "开洞编号";
            dgOpeningColumnOpeningNumber.Name = "dgOpeningColumnOpeningNumber";
            // 
            // dgOpeningColumnLocationX
            // 
            dgOpeningColumnLocationX.HeaderText = "绝对横坐标";
            dgOpeningColumnLocationX.Name = "dgOpeningColumnLocationX";
            dgOpeningColumnLocationX.ReadOnly = true;
            dgOpeningColumnLocationX.Width = 35;
            // 
            // dgOpeningColumnLocationY
            // 
            dgOpeningColumnLocationY.HeaderText = "绝对纵坐标";
            dgOpeningColumnLocationY.Name = "dgOpeningColumnLocationY";
            dgOpeningColumnLocationY.ReadOnly = true;
            dgOpeningColumnLocationY.Width = 35;
            // 
            // dgOpeningColumnBearObject
            // 
            dgOpeningColumnBearObject.HeaderText = "承载物类型";
            dgOpeningColumnBearObject.Name = "dgOpeningColumnBearObject";
            dgOpeningColumnBearObject.ReadOnly = true;
            dgOpeningColumnBearObject.Width = 80;
            // 
            // dgOpeningColumnCutObject
            // 
            dgOpeningColumnCutObject.HeaderText = "剔凿物类型";
            dgOpeningColumnCutObject.Name = "dgOpeningColumnCutObject";
            dgOpeningColumnCutObject.ReadOnly = true;
            dgOpeningColumnCutObject.Width = 80;
            // 
            // dgOpeningColumnFloorPlan
            // 
            dgOpeningColumnFloorPlan.HeaderText = "所在楼层";
            dgOpeningColumnFloorPlan.Name = "dgOpeningColumnFloorPlan";
            dgOpeningColumnFloorPlan.ReadOnly = true;
            dgOpeningColumnFloorPlan.Width = 120;
            // 
            // dgOpeningColumnCutSize
            // 
            dgOpeningColumnCutSize.HeaderText = "剔凿厚宽";
            dgOpeningColumnCutSize.Name = "dgOpeningColumnCutSize";
            dgOpeningColumnCutSize.ReadOnly = true;
            // 
            // dgOpeningColumnOpeningMaxWidth
            // 
            dgOpeningColumnOpeningMaxWidth.HeaderText = "开洞厚宽";
            dgOpeningColumnOpeningMaxWidth.Name = "dgOpeningColumnOpeningMaxWidth";
            dgOpeningColumnOpeningMaxWidth.ReadOnly = true;
            // 
            // dgOpeningColumnDesignDate
            // 
            dgOpeningColumnDesignDate.HeaderText = "设计日期";
            dgOpeningColumnDesignDate.Name = "dgOpeningColumnDesignDate";
            dgOpeningColumnDesignDate.ReadOnly = true;
            // 
            // dgOpeningColumnRemark
            // 
            dgOpeningColumnRemark.HeaderText = "是否为预留洞口";
            dgOpeningColumnRemark.Name = "dgOpeningColumnRemark";
            // 
            // Check
            // 
            Check.HeaderText = "";
            Check.Name = "Check";
            Check.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            Check.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            Check.Width = 30;
            // 
            // dgNoOpeningColumnOrder
            // 
            dgNoOpeningColumnOrder.HeaderText = "";
            dgNoOpeningColumnOrder.Name = "dgNoOpeningColumnOrder";
            dgNoOpeningColumnOrder.ReadOnly = true;
            dgNoOpeningColumnOrder.Width = 30;
            // 
            // dgNoOpeningColumnOpeningNumber
            // 
            dgNoOpeningColumnOpeningNumber.HeaderText = "开洞编号";
            dgNoOpeningColumnOpeningNumber.Name = "dgNoOpeningColumnOpeningNumber";
            // 
            // dgNoOpeningColumnLocationX
            // 
            dgNoOpeningColumnLocationX.HeaderText = "绝对横坐标";
            dgNoOpeningColumnLocationX.Name = "dgNoOpeningColumnLocationX";
            dgNoOpeningColumnLocationX.ReadOnly = true;
            dgNoOpeningColumnLocationX.Width = 35;
            // 
            // dgNoOpeningColumnLocationY
            // 
            dgNoOpeningColumnLocationY.HeaderText = "绝对纵坐标";
            dgNoOpeningColumnLocationY.Name = "dgNoOpeningColumnLocationY";
            dgNoOpeningColumnLocationY.ReadOnly = true;
            dgNoOpeningColumnLocationY.Width = 35;
            // 
            // dgNoOpeningColumnBearObject
            // 
            dgNoOpeningColumnBearObject.HeaderText = "承载物类型";
            dgNoOpeningColumnBearObject.Name = "dgNoOpeningColumnBearObject";
            dgNoOpeningColumnBearObject.ReadOnly = true;
            dgNoOpeningColumnBearObject.Width = 80;
            // 
            // dgNoOpeningColumnCutObject
            // 
            dgNoOpeningColumnCutObject.HeaderText = "剔凿物类型";
            dgNoOpeningColumnCutObject.Name = "dgNoOpeningColumnCutObject";
            dgNoOpeningColumnCutObject.ReadOnly = true;
            dgNoOpeningColumnCutObject.Width = 80;
            // 
            // dgNoOpeningColumnFloorPlan
            // 
            dgNoOpeningColumnFloorPlan.HeaderText = "所在楼层";
            dgNoOpeningColumnFloorPlan.Name = "dgNoOpeningColumnFloorPlan";
            dgNoOpeningColumnFloorPlan.ReadOnly = true;
            dgNoOpeningColumnFloorPlan.Width = 120;
            // 
            // dgNoOpeningColumnCutSize
            // 
            dgNoOpeningColumnCutSize.HeaderText = "剔凿厚宽";
            dgNoOpeningColumnCutSize.Name = "dgNoOpeningColumnCutSize";
            dgNoOpeningColumnCutSize.ReadOnly = true;
            // 
            // dgNoOpeningColumnOpeningSize
            // 
            dgNoOpeningColumnOpeningSize.HeaderText = "开洞厚宽";
            dgNoOpeningColumnOpeningSize.Name = "dgNoOpeningColumnOpeningSize";
            dgNoOpeningColumnOpeningSize.ReadOnly = true;
            // 
            // dgNoOpeningColumnDesignDate
            // 
            dgNoOpeningColumnDesignDate.HeaderText = "设计日期";
            dgNoOpeningColumnDesignDate.Name = "dgNoOpeningColumnDesignDate";
            dgNoOpeningColumnDesignDate.ReadOnly = true;
            // 
            // dgNoOpeningColumnRemark
            // 
            dgNoOpeningColumnRemark.HeaderText = "是否为预留洞口";
            dgNoOpeningColumnRemark.Name = "dgNoOpeningColumnRemark";
            // 
            // OpeningCreateReportForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(864, 295);
            Controls.Add(btnNext);
            Controls.Add(tabControlConfigOpening);
            Controls.Add(plMerg);
            Controls.Add(plButton);
            Controls.Add(plMergButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Margin = new System.Windows.Forms.Padding(4);
            Name = "OpeningCreateReportForm";
            Text = "开洞";
            FormClosed += OpeningCreateReportForm_FormClosed;
            Load += OpeningReportFormLoad;
            KeyDown += OpeningCreateReportForm_KeyDown;
            Resize += UiResize;
            plButton.ResumeLayout(false);
            plMergButton.ResumeLayout(false);
            plMerg.ResumeLayout(false);
            plMerg.PerformLayout();
            tabControlConfigOpening.ResumeLayout(false);
            tpStrOpeningData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgOpeningData).EndInit();
            tpArchOpeningData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgNoOpeningData).EndInit();
            ResumeLayout(false);
        }

        private IContainer components;
        private Button btnCancel;
        private Button btnSelect;
        private Panel plButton;
        private Button btnClearSelect;
        private Button btnSelectAll;
        private Panel plMergButton;
        private Panel plMerg;
        private System.Windows.Forms.TextBox tbMergContext;
        private Label lbMergContext;
        private Button btnNext;
        private TabControl tabControlConfigOpening;
        private TabPage tpStrOpeningData;
        private TabPage tpArchOpeningData;
        /// <summary>
        /// Grid on the second tab, filled from the building lists.
        /// </summary>
        private DataGridView dgNoOpeningData;
        private DataGridView dgOpeningData;
        /// <summary>
        /// ResizeDataGridView, IsChangdao and the Rows.Add call address cells by position, so both
        /// grids must keep this column order.
        /// </summary>
        private DataGridViewCheckBoxColumn dgOpeningColumnSelect;
        private DataGridViewTextBoxColumn dgOpeningColumnOrder;
        private DataGridViewTextBoxColumn dgOpeningColumnOpeningNumber;
        private DataGridViewTextBoxColumn dgOpeningColumnLocationX;
        private DataGridViewTextBoxColumn dgOpeningColumnLocationY;
        private DataGridViewTextBoxColumn dgOpeningColumnBearObject;
        private DataGridViewTextBoxColumn dgOpeningColumnCutObject;
        private DataGridViewTextBoxColumn dgOpeningColumnFloorPlan;
        private DataGridViewTextBoxColumn dgOpeningColumnCutSize;
        private DataGridViewTextBoxColumn dgOpeningColumnOpeningMaxWidth;
        private DataGridViewTextBoxColumn dgOpeningColumnDesignDate;
        private DataGridViewTextBoxColumn dgOpeningColumnRemark;
        private DataGridViewCheckBoxColumn Check;
        private DataGridViewTextBoxColumn dgNoOpeningColumnOrder;
        private DataGridViewTextBoxColumn dgNoOpeningColumnOpeningNumber;
        private DataGridViewTextBoxColumn dgNoOpeningColumnLocationX;
        private DataGridViewTextBoxColumn dgNoOpeningColumnLocationY;
        private DataGridViewTextBoxColumn dgNoOpeningColumnBearObject;
        private DataGridViewTextBoxColumn dgNoOpeningColumnCutObject;
        private DataGridViewTextBoxColumn dgNoOpeningColumnFloorPlan;
        private DataGridViewTextBoxColumn dgNoOpeningColumnCutSize;
        private DataGridViewTextBoxColumn dgNoOpeningColumnOpeningSize;
        private DataGridViewTextBoxColumn dgNoOpeningColumnDesignDate;
        private DataGridViewTextBoxColumn dgNoOpeningColumnRemark;
        #endregion
    }
}
