/*
 * Lists the caller's opening groups in a grid, one checkbox row per group, and deletes the checked
 * groups when Delete is clicked. Each row's Tag carries its OpeningData, so the delete handler
 * gets groups back from rows and not from row positions. A group whose RemoveOpenings call
 * succeeds is also taken out of the shared m_datas list. The grid is then rebuilt from what
 * remains. Groups that failed to delete stay listed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using HYCodeBase.WinForm;
using Structure_OpeningCommon.Public;
using WelviVio.Controls;

namespace Structure_OpeningCreate.ConfigForm
{
    /// <summary>
    /// 删除开洞：按组（专业、设计者、创建日期）列出并删除
    /// </summary>
    public partial class OpeningRemoveForm : ConfigDataBaseForm
    {
        private Document m_doc;
        private WindowHandle m_hWndRevit;

        /// <summary>
        /// 调用者的开洞组列表，删除成功的组从中移除
        /// </summary>
        private List<OpeningData> m_datas;

        public OpeningRemoveForm(Document doc, WindowHandle hWndRevit, List<OpeningData> datas)
        {
            m_doc = doc;
            m_hWndRevit = hWndRevit;
            m_datas = datas;
            // The grid and its columns are created here, so this must run before the row header is
            // hidden and FillGrid adds rows.
            InitializeComponent();
            dgOpenings.RowHeadersVisible = false;
            FillGrid();
        }

        /// <summary>
        /// 按创建日期由新到旧填充表格
        /// </summary>
        private void FillGrid()
        {
            dgOpenings.Rows.Clear();
            // Sorting a copy changes only the display order, using OpeningData's own comparison;
            // the caller's list keeps its order.
            List<OpeningData> sorted = new List<OpeningData>(m_datas);
            sorted.Sort();
            foreach (OpeningData data in sorted)
            {
                // Cell values follow the column order: an unchecked box, then speciality,
                // designer, creation date and the number of 3D openings in the group.
                int index = dgOpenings.Rows.Add(new object[] { false, data.m_strSpeciality, data.m_strUserName,
                    data.m_strCreateData, data.m_ListOpening3D.Count });
                dgOpenings.Rows[index].Tag = data;
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // 先提交复选框的编辑，再读取勾选状态
            dgOpenings.EndEdit();
            List<OpeningData> checkedDatas = new List<OpeningData>();
            foreach (DataGridViewRow row in dgOpenings.Rows)
            {
                // Convert.ToBoolean gives false for a null cell value, so only boxes the user
                // actually ticked count.
                if (Convert.ToBoolean(row.Cells[0].Value) && row.Tag is OpeningData data)
                {
                    checkedDatas.Add(data);
                }
            }

            // With nothing ticked, the user gets a message and no group is touched.
            if (checkedDatas.Count == 0)
            {
                HYMessageBox.Show("请至少选择一组开洞!");
                return;
            }

            foreach (OpeningData data in checkedDatas)
            {
                // Each group gets the form's document before RemoveOpenings runs with the Revit
                // window handle.
                data.m_doc = m_doc;
                // OpeningData.Equals compares with an element, so the group is removed by reference
                if (data.RemoveOpenings(m_hWndRevit))
                {
                    m_datas.RemoveAll(d => ReferenceEquals(d, data));
                }
            }
            // The rebuild also clears every tick, including those on groups whose removal failed.
            FillGrid();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
