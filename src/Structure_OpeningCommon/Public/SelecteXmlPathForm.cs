/*
 * Asks for the opening data XML file, suggests the last path used for the same purpose, and on OK
 * hands the chosen path back through XmlPathName. The last path is kept in one small XML file in
 * the user data folder, whose root carries a Type and a Path attribute. ReadLastPath accepts the
 * record only when Type matches this dialog's purpose, and WriteLastPath replaces the whole file,
 * so each purpose overwrites the record left by the others.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Structure_OpeningCommon.DataEnum;
using WelviVio.Controls;

namespace Structure_OpeningCommon.Public
{
    /// <summary>
    /// 选择开洞数据文件
    /// </summary>
    public partial class SelecteXmlPathForm : ConfigDataBaseForm
    {
        /// <summary>
        /// 上次所选路径的记录文件
        /// </summary>
        private readonly string m_strRecordPath = WelviVio.LIB.Product.UserDataLocation + "OpeningXmlPath.xml";

        /// <summary>
        /// 窗口用途
        /// </summary>
        private readonly ESelecteXmlPathForm m_eType;

        /// <summary>
        /// 所选的开洞数据文件路径
        /// </summary>
        public string XmlPathName { get; private set; }

        public SelecteXmlPathForm(ESelecteXmlPathForm eType)
        {
            // The text box exists only after InitializeComponent, so the last path is filled in
            // afterwards.
            InitializeComponent();
            m_eType = eType;
            tbXmlPath.Text = ReadLastPath();
        }

        /// <summary>
        /// 读取上次使用的路径，没有时为空
        /// </summary>
        private string ReadLastPath()
        {
            try
            {
                if (!File.Exists(m_strRecordPath))
                {
                    return "";
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(m_strRecordPath);
                XmlElement root = xmlDoc.DocumentElement;
                // A record written for another purpose gives an empty box rather than that path.
                if (root != null && root.GetAttribute("Type") == m_eType.ToString())
                {
                    return root.GetAttribute("Path");
                }
            }
            catch
            {
                // 记录文件损坏时不预选
            }
            return "";
        }

        /// <summary>
        /// 记录本次使用的路径
        /// </summary>
        private void WriteLastPath(string path)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement root = xmlDoc.CreateElement("XmlPath");
                root.SetAttribute("Type", m_eType.ToString());
                root.SetAttribute("Path", path);
                xmlDoc.AppendChild(root);
                xmlDoc.Save(m_strRecordPath);
            }
            catch
            {
                // 记录失败不影响本次选择
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "选择开洞数据文件";
                dlg.Filter = "开洞数据文件 (*.xml)|*.xml";
                string strPath = tbXmlPath.Text.Trim();
                // The file dialog starts in the folder of the typed path only when that folder
                // exists; otherwise it keeps its own default.
                string strDir = strPath == "" ? "" : Path.GetDirectoryName(strPath);
                if (!string.IsNullOrEmpty(strDir) && Directory.Exists(strDir))
                {
                    dlg.InitialDirectory = strDir;
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    tbXmlPath.Text = dlg.FileName;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string path = tbXmlPath.Text.Trim();
            // When the file is missing the form stays open with DialogResult unset so the user can
            // choose again; Cancel closes it through the designer's DialogResult.Cancel.
            if (!File.Exists(path))
            {
                HYMessageBox.Show("开洞数据文件不存在，请重新选择!");
                return;
            }
            XmlPathName = path;
            // The path is recorded before closing; a failed write is ignored and the choice still
            // stands.
            WriteLastPath(path);
            // Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }
    }
}
