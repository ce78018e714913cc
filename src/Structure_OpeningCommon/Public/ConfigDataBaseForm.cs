/*
 * Lets dialogs reopen at a position stored in an XML file and otherwise centres them on the
 * screen. SetFormLocation reads the root's X and Y attributes; a missing file, missing attributes,
 * unparsable numbers or a point outside every connected screen all leave the dialog centred.
 * Nothing here writes that file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Structure_OpeningCommon.Public
{
    /// <summary>
    /// 开洞对话框基类：按保存的位置文件恢复窗口位置
    /// </summary>
    public class ConfigDataBaseForm : Form
    {
        /// <summary>
        /// 读取位置文件（根节点属性X、Y），位置在某个屏幕上时放到该处，否则屏幕居中
        /// </summary>
        /// <param name="xmlPath">位置文件路径</param>
        protected void SetFormLocation(string xmlPath)
        {
            // Centring is set first so that every early return keeps it; StartPosition only has an
            // effect if this runs before the form is shown.
            StartPosition = FormStartPosition.CenterScreen;
            try
            {
                if (!File.Exists(xmlPath))
                {
                    return;
                }

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlPath);
                XmlElement root = xmlDoc.DocumentElement;
                if (root == null || !root.HasAttribute("X") || !root.HasAttribute("Y"))
                {
                    return;
                }

                // Convert.ToInt32 throws on text that is not a whole number, and the catch turns
                // that into centring.
                Point pt = new Point(Convert.ToInt32(root.GetAttribute("X")), Convert.ToInt32(root.GetAttribute("Y")));
                foreach (Screen screen in Screen.AllScreens)
                {
                    // Only the top-left corner is checked, so the rest of the form may still reach
                    // past the screen edge.
                    if (screen.Bounds.Contains(pt))
                    {
                        StartPosition = FormStartPosition.Manual;
                        Location = pt;
                        return;
                    }
                }
            }
            catch
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
        }
    }
}
