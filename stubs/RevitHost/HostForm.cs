// Stand-in for the Revit program: its main window (the add-in's command buttons, Save, the project browser's plan
// views, the pick input and the element list); not Revit.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace RevitHost {
    public class HostForm : Form {
        private readonly ExternalCommandData m_commandData;
        private readonly UIDocument m_uiDoc;
        private readonly string m_folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private readonly FlowLayoutPanel m_commands = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly ComboBox m_views = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly TextBox m_pickText = new TextBox { Width = 220 };
        private readonly Label m_prompt = new Label { AutoSize = true, Text = "提示: (无)" };
        private readonly Label m_status = new Label { Dock = DockStyle.Bottom, Height = 24 };
        private readonly TextBox m_list = new TextBox {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            Font = new Font(FontFamily.GenericMonospace, 9)
        };
        private bool m_filling;

        public HostForm(ExternalCommandData commandData) {
            m_commandData = commandData;
            m_uiDoc = commandData.Application.ActiveUIDocument;
            Text = "Revit（替身）- " + m_uiDoc.Document.Title;
            Size = new Size(1100, 700);
            KeyPreview = true;

            string addin = Path.Combine(m_folder, "OpeningCreate.addin");
            if (File.Exists(addin)) {
                XmlDocument xml = new XmlDocument();
                xml.Load(addin);
                // Only the Command entries of the one manifest next to this program become
                // buttons. Revit also loads Application entries and reads manifests from its
                // add-in folders.
                foreach (XmlElement node in xml.SelectNodes("/RevitAddIns/AddIn[@Type='Command']")) {
                    string text = node["Text"]?.InnerText, assembly = node["Assembly"]?.InnerText;
                    string className = node["FullClassName"]?.InnerText;
                    AddButton(m_commands, text, () => RunCommand(text, assembly, className));
                }
            }
            AddButton(m_commands, "保存", () => {
                m_uiDoc.Document.Save();
                RefreshAll("已保存");
            });

            FlowLayoutPanel pickRow = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            pickRow.Controls.Add(new Label { AutoSize = true, Text = "平面视图:", Margin = new Padding(3, 8, 0, 0) });
            pickRow.Controls.Add(m_views);
            pickRow.Controls.Add(new Label { AutoSize = true, Text = "拾取 (英尺, x1,y1,x2,y2 或 x,y):", Margin = new Padding(12, 8, 0, 0) });
            pickRow.Controls.Add(m_pickText);
            AddButton(pickRow, "输入", SendPick);
            AddButton(pickRow, "Esc", Escape);
            m_prompt.Margin = new Padding(12, 8, 0, 0);
            pickRow.Controls.Add(m_prompt);

            Controls.Add(m_list);
            Controls.Add(pickRow);
            Controls.Add(m_commands);
            Controls.Add(m_status);

            m_views.SelectedIndexChanged += (s, e) => {
                if (!m_filling && m_views.SelectedItem is ViewItem item) {
                    m_uiDoc.ActiveView = item.View;
                    RefreshAll(m_status.Tag as string);
                }
            };
            m_pickText.KeyDown += (s, e) => {
                if (e.KeyCode == Keys.Enter) {
                    SendPick();
                    e.SuppressKeyPress = true;
                }
            };
            KeyDown += (s, e) => {
                if (e.KeyCode == Keys.Escape) {
                    Escape();
                }
            };
            ActiveControl = m_pickText;
            PickInput.PromptChanged += OnPromptChanged;
            FormClosed += (s, e) => PickInput.PromptChanged -= OnPromptChanged;
            RefreshAll("就绪");
        }

        /// <summary>
        /// 文档中全部图元（按 id）：id、UniqueId、类、名称、位置（标高、主体、所属视图、位置点 mm）
        /// </summary>
        public static string ListElements(Document doc) {
            FilteredElementCollector all = new FilteredElementCollector(doc).WherePasses(
                new LogicalOrFilter(new ElementIsElementTypeFilter(false), new ElementIsElementTypeFilter(true)));
            StringBuilder text = new StringBuilder();
            foreach (Element e in all.ToElements().OrderBy(x => x.Id.IntegerValue)) {
                text.AppendLine(string.Format("{0,5}  {1}  {2,-20} {3}  {4}", e.Id, e.UniqueId, e.GetType().Name, e.Name, Where(e)).TrimEnd());
            }
            return text.ToString();
        }

        private static string Where(Element e) {
            Document doc = e.Document;
            StringBuilder where = new StringBuilder();
            if (e.LevelId != ElementId.InvalidElementId) {
                where.Append("标高: " + doc.GetElement(e.LevelId)?.Name + "; ");
            }
            Element host = (e as FamilyInstance)?.Host ?? (e as Opening)?.Host;
            if (host != null) {
                where.Append("主体: " + host.Id + "; ");
            }
            if (e.OwnerViewId != ElementId.InvalidElementId) {
                where.Append("视图: " + doc.GetElement(e.OwnerViewId)?.Name + "; ");
            }
            if (e.Location is LocationPoint point) {
                where.Append("位置: " + Mm(point.Point));
            } else if (e.Location is LocationCurve curve) {
                where.Append("位置: " + Mm(curve.Curve.GetEndPoint(0)) + " - " + Mm(curve.Curve.GetEndPoint(1)));
            }
            return where.ToString().TrimEnd(' ', ';');
        }

        private static string Mm(XYZ p) {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", p.X * 304.8, p.Y * 304.8, p.Z * 304.8);
        }

        private static void AddButton(Control parent, string text, Action click) {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            parent.Controls.Add(button);
        }

        private void RunCommand(string text, string assembly, string className) {
            string message = "";
            Result result = Result.Failed;
            m_commands.Enabled = m_views.Enabled = false;
            RefreshAll("正在运行: " + text);
            try {
                Assembly dll = Assembly.LoadFrom(Path.Combine(m_folder, assembly));
                IExternalCommand command = (IExternalCommand)Activator.CreateInstance(dll.GetType(className, true));
                result = command.Execute(m_commandData, ref message, new ElementSet());
            } catch (Exception ex) {
                message = ex.ToString();
                MessageBox.Show(this, message, text);
            } finally {
                m_commands.Enabled = m_views.Enabled = true;
            }
            // The returned message reaches only the status line and the console in this stub.
            // Revit shows it to the user when a command returns Failed.
            RefreshAll(text + ": " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message.Split('\n')[0].Trim() + ")"));
            Console.WriteLine(text + ": " + result + " " + message);
            Console.Write(ListElements(m_uiDoc.Document));
            Console.Out.Flush();
        }

        private void SendPick() {
            string[] parts = m_pickText.Text.Split(',');
            double[] values = new double[parts.Length];
            bool ok = parts.Length == 2 || parts.Length == 4;
            for (int i = 0; ok && i < parts.Length; i++) {
                ok = double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
            }
            if (!ok) {
                m_status.Text = "拾取输入应为 x1,y1,x2,y2 或 x,y (英尺)";
                return;
            }
            if (parts.Length == 4) {
                PickInput.Rectangle(new XYZ(values[0], values[1], 0), new XYZ(values[2], values[3], 0));
            } else {
                PickInput.Point(new XYZ(values[0], values[1], 0));
            }
            m_pickText.Clear();
        }

        // Esc ends a waiting pick; with none waiting it does nothing, as in Revit.
        private static void Escape() {
            if (PickInput.Prompt != null) {
                PickInput.Escape();
            }
        }

        private void OnPromptChanged(object sender, EventArgs e) {
            if (InvokeRequired) {
                BeginInvoke(new Action(() => OnPromptChanged(sender, e)));
                return;
            }
            m_prompt.Text = "提示: " + (PickInput.Prompt ?? "(无)");
        }

        private void RefreshAll(string state) {
            Document doc = m_uiDoc.Document;
            m_filling = true;
            m_views.Items.Clear();
            foreach (ViewPlan view in new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>()) {
                m_views.Items.Add(new ViewItem(view));
                if (doc.ActiveView != null && view.Id == doc.ActiveView.Id) {
                    m_views.SelectedIndex = m_views.Items.Count - 1;
                }
            }
            m_filling = false;
            m_list.Lines = ListElements(doc).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            m_status.Tag = state;
            m_status.Text = state + "    已修改: " + (doc.IsModified ? "是" : "否");
        }

        private class ViewItem {
            public readonly ViewPlan View;

            public ViewItem(ViewPlan view) {
                View = view;
            }

            public override string ToString() {
                return View.Name;
            }
        }
    }
}
