/*
 * Lists the tagged openings in the active Revit plan view, filters them by a minimum side length,
 * and keeps the labelling options in an XML file in the user data folder. Those options are the
 * prefix source, the dimension kind for rectangular and circular openings, the location type and a
 * counting flag. The constructor fills the dropdowns, restores the settings through LoadConfigFile
 * and collapses the option panel. On Shown, and on each edit of the side-length box,
 * SelectOpenings rebuilds the grid and the resulting element-to-flag map is passed to
 * CmdOpeningDimension.SetOpenings. Closing writes the settings back through SetConfigFile and then
 * sends Escape to the Revit window handle.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using HYCodeBase.Math;
using HYCodeBase.WinForm;
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCommon.Public;
using Structure_OpeningCreate.Cmd;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Structure_OpeningCreate.ConfigForm
{
    public partial class OpeningSignMainForm : ConfigDataBaseForm
    {
        #region 窗口初始化操作

        /// <summary>
        /// Settings file path: read in the constructor by SetFormLocation and LoadConfigFile,
        /// written by SetConfigFile when the form closes.
        /// </summary>
        private readonly string UserLocationData = WelviVio.LIB.Product.UserDataLocation + "OpeningSignConfig.xml";

        UIDocument m_actUIDoc = null;

        Autodesk.Revit.DB.Document m_curDoc = null;

        /// <summary>
        /// Full expanded height from the designer, captured before the constructor collapses the
        /// form; the toggle button restores this value.
        /// </summary>
        private int formHeight = 0;

        /// <summary>
        /// 收起时的窗口高度
        /// </summary>
        private int formHeightCollapsed = 460;

        /// <summary>
        /// 展开后选项面板(panel7)的高度
        /// </summary>
        private int panelHeightExpanded = 0;

        /// <summary>
        /// Every Generic Model element in the active view that carries the opening schema, each
        /// mapped to true, refilled by FindAllOpenings. The constructor hands this same instance to
        /// the caller through the ref parameter, so the caller sees its later contents.
        /// </summary>
        Dictionary<Autodesk.Revit.DB.Element, bool> m_dictOpeningElements = new Dictionary<Autodesk.Revit.DB.Element, bool>();

        /// <summary>
        /// Revit main window handle, used only after the form has closed to send Escape.
        /// </summary>
        WindowHandle m_processHwnd;

        /// <summary>
        /// Horizontal DPI factor, which scales the grid column widths; for example, a factor of 1.5
        /// turns the 80-pixel columns into 120.
        /// </summary>
        private double DpiObjectWidth;

        /// <summary>
        /// Vertical DPI factor, which scales the collapsed height; for example, a factor of 1.5
        /// turns 460 into 690.
        /// </summary>
        private double DpiObjectHeight;

        /// <summary>
        /// Distance in feet from the active plan's level up to the nearest higher level that has a
        /// plan view. It is -1 when the active view is not a plan or has no level, and
        /// Double.MaxValue when no higher level exists.
        /// </summary>
        private double m_MinOffsetTop;

        /// <summary>
        /// The order matters here. The DPI factors must be read before formHeightCollapsed is
        /// computed, and the full height and panel7 height must be captured before the form is
        /// collapsed at the end.
        /// </summary>
        public OpeningSignMainForm(WindowHandle _hWndRevit, UIDocument uiDoc, ref Dictionary<Autodesk.Revit.DB.Element, bool> lstElem)
        {
            InitializeComponent();

            WelviVio.LIB.HYControls.WinDPIManager.GetWinFormXYDpi(ref this.DpiObjectWidth, ref this.DpiObjectHeight);

            m_actUIDoc = uiDoc;
            m_curDoc = uiDoc.Document;

            formHeight = this.Height;
            // For example, with a height factor of 1.25, the collapsed height is 460 * 1.25 = 575
            // pixels.
            formHeightCollapsed = Convert.ToInt32(460 * DpiObjectHeight);
            panelHeightExpanded = this.panel7.Height;
            // The settings path goes to the base-class positioning routine before any option is
            // loaded.
            SetFormLocation(UserLocationData);

            // The caller's reference is replaced by the member dictionary, so later refills by
            // FindAllOpenings are visible to the caller.
            lstElem = m_dictOpeningElements;
            m_processHwnd = _hWndRevit;


            // This is computed once at construction, so later changes of the active view do not
            // update it.
            GetViewRangeHeight(ref m_MinOffsetTop);

            dataGridViewSelect.RowHeadersVisible = false;
            dataGridViewSelect.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewSelect.MultiSelect = false;
            // The size column fills the remaining width, while the other columns keep designer
            // widths that AdjustColumnsWidthWithDpi scales later.
            dataGridViewSelect.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Both dimension dropdowns get the same three entries in this order.
            // GetCornerTypeIndex and GetDimSelected both depend on index 0, 1 and 2 meaning these
            // entries, so the order must stay in step with them.
            comboBoxDimSelectRightRect.Items.Add(StringTable.StringTable.GetToString(2910));
            comboBoxDimSelectRightRect.Items.Add(StringTable.StringTable.GetToString(2920));
            comboBoxDimSelectRightRect.Items.Add(StringTable.StringTable.GetToString(2932));

            comboBoxDimSelectRightCircle.Items.Add(StringTable.StringTable.GetToString(2910));
            comboBoxDimSelectRightCircle.Items.Add(StringTable.StringTable.GetToString(2920));
            comboBoxDimSelectRightCircle.Items.Add(StringTable.StringTable.GetToString(2932));

            // These entries are in the same order that GetHoleLocationTypeIndex tests them; index
            // 0 is the default until a saved value overrides it.
            comboBoxHoleLocationType.Items.Clear();
            comboBoxHoleLocationType.Items.Add(StringTable.StringTable.GetToString(2942));
            comboBoxHoleLocationType.Items.Add(StringTable.StringTable.GetToString(2948));
            comboBoxHoleLocationType.Items.Add(StringTable.StringTable.GetToString(2956));
            comboBoxHoleLocationType.SelectedIndex = 0;

            // This runs after the dropdowns are filled, because it sets SelectedIndex on them.
            LoadConfigFile();
            // This runs once, and each call would multiply the widths again.
            AdjustColumnsWidthWithDpi();

            // The form starts with panel7 at zero height and the form at formHeightCollapsed, so the
            // option groups are hidden until the toggle button is pressed.
            this.panel7.Size = new System.Drawing.Size(this.panel7.Width, 0);
            this.Height = formHeightCollapsed;
        }

        #region 开洞标注配置文件信息存取

        /// <summary>
        /// 加载开洞标注的本地配置文件
        /// </summary>
        private void LoadConfigFile()
        {
            // Any exception, such as a missing root node or attribute, lands in the catch, which
            // sets the same defaults as the no-file branch. Values applied before the failing
            // attribute stay as loaded.
            try
            {
                XmlDocument doc = new XmlDocument();
                if (System.IO.File.Exists(UserLocationData))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    using XmlReader reader = XmlReader.Create(UserLocationData, settings);

                    doc.Load(reader);
                    // The root element name uses the same string id that SetConfigFile uses when
                    // it creates the root.
                    XmlNode nType = doc.SelectSingleNode(StringTable.StringTable.GetToString(408));
                    HYTextBox_PokeScale.Text = nType.Attributes[StringTable.StringTable.GetToString(2970)].Value;

                    // Only one fixed value selects the label-property radio and disables the
                    // prefix box; any other saved text selects the custom radio. When Checked
                    // actually changes, the CheckedChanged handlers also run and toggle the count
                    // checkbox and location dropdown.
                    if (nType.Attributes[StringTable.StringTable.GetToString(3006)].Value == (StringTable.StringTable.GetToString(3036)))
                    {
                        radioButton_DimensionControl.Checked = true;
                        textBox_DimPrefix.Enabled = false;
                    }
                    else
                    {
                        radioButton_CustomizePrefix.Checked = true;
                        textBox_DimPrefix.Enabled = true;
                    }

                    textBox_DimPrefix.Text = nType.Attributes[StringTable.StringTable.GetToString(3048)].Value;


                    // Saved dropdown text is mapped back to an index, so a value matching neither
                    // of the first two entries ends up at index 2.
                    string nOpeningDimTypeRect = nType.Attributes[StringTable.StringTable.GetToString(3080)].Value;
                    comboBoxDimSelectRightRect.SelectedIndex = GetCornerTypeIndex(nOpeningDimTypeRect);

                    nOpeningDimTypeRect = nType.Attributes[StringTable.StringTable.GetToString(3112)].Value;
                    comboBoxDimSelectRightCircle.SelectedIndex = GetCornerTypeIndex(nOpeningDimTypeRect);


                    string nLocationType = nType.Attributes[StringTable.StringTable.GetToString(3148)].Value;
                    comboBoxHoleLocationType.SelectedIndex = GetHoleLocationTypeIndex(nLocationType);

                    // The counting checkbox is checked only when the saved value equals one fixed
                    // string; any other value clears it.
                    if (nType.Attributes[StringTable.StringTable.GetToString(3176)].Value == StringTable.StringTable.GetToString(3206))
                    {
                        checkBox_DimensionPro.Checked = true;
                    }
                    else
                    {
                        checkBox_DimensionPro.Checked = false;
                    }

                    reader.Close();
                    doc.Save(UserLocationData);
                }
                else
                {
                    // Defaults when no file exists: rectangle dimension index 0, circle dimension
                    // index 1, location index 0.
                    comboBoxDimSelectRightCircle.SelectedIndex = 1;
                    comboBoxDimSelectRightRect.SelectedIndex = 0;
                    comboBoxHoleLocationType.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                comboBoxDimSelectRightCircle.SelectedIndex = 1;
                comboBoxDimSelectRightRect.SelectedIndex = 0;
                comboBoxHoleLocationType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 获取开洞标注中转角类型
        /// </summary>
        /// <param name="strCorner"></param>
        /// <returns></returns>
        private int GetCornerTypeIndex(string strCorner)
        {
            // Exact string comparison against the first two dropdown entries. Anything else,
            // including null, returns 2; for example, text equal to the second entry returns 1.
            if (strCorner == StringTable.StringTable.GetToString(2910))
            {
                return 0;
            }
            else if (strCorner == StringTable.StringTable.GetToString(2920))
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// 获取开洞标注中留洞位置类型
        /// </summary>
        /// <param name="strParam"></param>
        /// <returns></returns>
        private int GetHoleLocationTypeIndex(string strParam)
        {
            // Same scheme as GetCornerTypeIndex: the first entry gives 0, the second gives 1, and
            // any other text gives 2.
            if (strParam == StringTable.StringTable.GetToString(2942))
            {
                return 0;
            }
            else if (strParam == StringTable.StringTable.GetToString(2948))
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// 获取开洞标注中偏移高度
        /// </summary>
        /// <returns></returns>
        private void GetViewRangeHeight(ref double dElevation)
        {
            // A non-plan active view yields -1 without scanning.
            Autodesk.Revit.DB.ViewPlan curView = m_curDoc.ActiveView as Autodesk.Revit.DB.ViewPlan;
            if (curView == null)
            {
                dElevation = -1;
                return;
            }

            Autodesk.Revit.DB.Level Level = curView.GenLevel;
            if (Level == null)
            {
                dElevation = -1;
                return;
            }

            double dLevelElevation = Level.Elevation;


            // All plan views in the document are scanned rather than levels, so only levels that
            // have a plan view can count as the level above.
            IList<Autodesk.Revit.DB.Element> views = new Autodesk.Revit.DB.FilteredElementCollector(m_curDoc)
                .OfClass(typeof(Autodesk.Revit.DB.ViewPlan))
                .WhereElementIsNotElementType()
                .ToElements();


            // The search starts at the maximum so that the first higher level replaces it. For
            // example, with the active level at 0 ft and plan views on levels at 10 ft and 20 ft,
            // the result is 10.
            dElevation = Double.MaxValue;
            foreach (Autodesk.Revit.DB.Element view in views)
            {
                Autodesk.Revit.DB.Level upLevel = (view as Autodesk.Revit.DB.ViewPlan).GenLevel;
                if (upLevel == null)
                {
                    continue;
                }

                // Views on the active level itself, including the active view, are skipped.
                if (upLevel.Id == Level.Id)
                {
                    continue;
                }

                double up = upLevel.Elevation;
                // Only levels strictly higher within MathUtility's tolerance count, so the
                // difference is positive and the smallest one is kept.
                if (MathUtility.LessThan(dLevelElevation, up))
                {
                    if (MathUtility.LessThan((up - dLevelElevation), dElevation))
                    {
                        dElevation = Math.Abs(up - dLevelElevation);
                    }
                }
            }
        }

        /// <summary>
        /// 调整表列宽度
        /// </summary>
        private void AdjustColumnsWidthWithDpi()
        {
            for (int i = 0; i < dataGridViewSelect.Columns.Count; i++)
            {
                // For example, a designer width of 30 at a factor of 1.25 becomes
                // Convert.ToInt32(37.5) = 38, since Convert rounds half to even.
                dataGridViewSelect.Columns[i].Width = Convert.ToInt32((dataGridViewSelect.Columns[i].Width) * DpiObjectWidth);
            }
        }
        #endregion

        /// <summary>
        /// 【展开】:事件发生时的处理
        /// </summary>
        private void hyLableOpen_Click(object sender, EventArgs e)
        {
            // At or below formHeightCollapsed the form counts as collapsed. It then grows back to the
            // height captured in the constructor and panel7 returns to its designer height.
            if (this.Height <= formHeightCollapsed)
            {
                // The panel height and the form height are restored together so the option groups
                // reappear below the grid.
                this.panel7.Size = new System.Drawing.Size(this.panel7.Width, panelHeightExpanded);
                this.Height = formHeight;

                // The button caption switches between two strings for the expanded and collapsed
                // states.
                buttonOpen.Text = StringTable.StringTable.GetToString(3212);
            }
            else
            {
                this.panel7.Size = new System.Drawing.Size(this.panel7.Width, 0);
                this.Height = formHeightCollapsed;
                buttonOpen.Text = StringTable.StringTable.GetToString(3226);
            }
        }

        /// <summary>
        /// 【取消】 ：事件发生时的处理
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves the settings.
            this.Close();
        }
        #endregion

        /// <summary>
        /// 设置开洞标注的本地配置文件
        /// </summary>
        private void SetConfigFile()
        {
            // Writes every option as an attribute on the root element, leaving any other content
            // of an existing file in place. Exceptions are swallowed, so a failed save never
            // blocks closing.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement root = null;

                XmlReader reader = null;
                bool bflag = false;
                //加载
                if (System.IO.File.Exists(UserLocationData))
                {
                    bflag = true;
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    using (reader = XmlReader.Create(UserLocationData, settings))
                    {
                        xmlDoc.Load(reader);
                    }
                    root = xmlDoc.DocumentElement;
                }
                else
                {
                    // On the first save, the folder is created if needed, then a new document with
                    // a declaration and the root element that LoadConfigFile looks for.
                    string directory = System.IO.Path.GetDirectoryName(UserLocationData);
                    if (!System.IO.Directory.Exists(directory))
                    {
                        System.IO.Directory.CreateDirectory(directory);
                    }
                    XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration(StringTable.StringTable.GetToString(382), StringTable.StringTable.GetToString(392), null);
                    xmlDoc.AppendChild(xmlDeclaration);
                    root = xmlDoc.CreateElement(StringTable.StringTable.GetToString(408));
                    xmlDoc.AppendChild(root);
                }

                // The window position is stored next to the options.
                root.SetAttribute(StringTable.StringTable.GetToString(338), this.Location.X.ToString());
                root.SetAttribute(StringTable.StringTable.GetToString(360), this.Location.Y.ToString());


                // An empty side-length box is refilled with a default before saving. Setting Text
                // raises TextChanged, so its handler runs again during closing.
                if (HYTextBox_PokeScale.Text == "")
                {
                    HYTextBox_PokeScale.Text = StringTable.StringTable.GetToString(282);
                }
                root.SetAttribute(StringTable.StringTable.GetToString(2970), HYTextBox_PokeScale.Text);


                // The caption of whichever radio is checked is stored. LoadConfigFile treats only
                // one specific value as the label-property choice.
                if (radioButton_DimensionControl.Checked)
                {
                    root.SetAttribute(StringTable.StringTable.GetToString(3006), radioButton_DimensionControl.Text);
                }
                else
                {
                    root.SetAttribute(StringTable.StringTable.GetToString(3006), radioButton_CustomizePrefix.Text);
                }

                root.SetAttribute(StringTable.StringTable.GetToString(3048), textBox_DimPrefix.Text);
                // Dropdown texts are saved rather than indices; LoadConfigFile maps them back
                // through the index helpers.
                root.SetAttribute(StringTable.StringTable.GetToString(3080), comboBoxDimSelectRightRect.Text);
                root.SetAttribute(StringTable.StringTable.GetToString(3112), comboBoxDimSelectRightCircle.Text);

                root.SetAttribute(StringTable.StringTable.GetToString(3148), comboBoxHoleLocationType.Text);
                if (checkBox_DimensionPro.Checked)
                {
                    // The counting flag is written as one of two fixed strings, and LoadConfigFile
                    // checks only for the first.
                    root.SetAttribute(StringTable.StringTable.GetToString(3176), StringTable.StringTable.GetToString(3206));
                }
                else
                {
                    root.SetAttribute(StringTable.StringTable.GetToString(3176), StringTable.StringTable.GetToString(3240));
                }

                // The reader only exists when the file was loaded, and it is already closed once
                // loaded, so Save can write to the same path.
                if (bflag)
                {
                    reader.Close();
                }

                xmlDoc.Save(UserLocationData);
            }
            catch (Exception ex)
            {
            }
        }

        private void ConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved on every close path: the cancel button, Escape and the title bar.
            SetConfigFile();
        }

        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // After the window is gone, the Revit window handle is passed to
            // CommonInterface.KeyEsc.
            CommonInterface.KeyEsc(m_processHwnd.Handle);
        }

        private void ConfigForm_Shown(object sender, EventArgs e)
        {
            // The grid is cleared before SelectOpenings adds rows, so each pass shows a fresh
            // list.
            dataGridViewSelect.Rows.Clear();
            Dictionary<Autodesk.Revit.DB.Element, bool> dictOpeningElements = new Dictionary<Autodesk.Revit.DB.Element, bool>();
            // A fresh dictionary is filled and handed to the command, separate from
            // m_dictOpeningElements.
            SelectOpenings(ref dictOpeningElements);

            // 开洞标注公共功能
            CmdOpeningDimension.SetOpenings(dictOpeningElements);
        }

        #region 判断是否满足函数条件

        ///  <summary>
        /// 判断几何实体最小值高度与偏移值的几何图元是否有交集
        ///  </summary>
        ///  <returns></returns>
        private bool IsUpperThanViewMinOffset(double MinZ, double MaxZ)
        {
            //获取当前视图的信息
            Autodesk.Revit.DB.View curView = m_curDoc.ActiveView;
            // This expects the active view to be a plan view with a generating level.
            Autodesk.Revit.DB.Level Level = curView.GenLevel;
            double dLevelElevation = Level.Elevation;

            double dOffsetTopth = (curView as ViewPlan).GetViewRange().GetOffset(PlanViewPlane.TopClipPlane);

            // For example, a level at 3 ft with a top offset of 10 ft gives a top clip plane at 13
            // ft.
            double dOffsetTop = dLevelElevation + dOffsetTopth;


            // The comparisons are strict. Continuing that example, an opening spanning 12–14 ft
            // returns true, while one spanning 13–15 ft (touching the plane) or 14–15 ft returns
            // false.
            if (MathUtility.LessThan(MinZ, dOffsetTop) && MathUtility.LessThan(dOffsetTop, MaxZ))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 最大z值和截面设定z值判断
        /// </summary>
        /// <returns></returns>
        private bool IsBetweenCutPlaneOffset(double MaxZ, double MinZ)
        {
            // Returns true only when MinZ is at or above the level and MaxZ is strictly below
            // level + m_MinOffsetTop; for example, with levels at 0 and 10 ft, the accepted range
            // is from 0 up to but not including 10.
            double dLevelElevation = m_curDoc.ActiveView.GenLevel.Elevation;

            if (MathUtility.LessThan(MinZ, dLevelElevation) ||
                MathUtility.LessThan(dLevelElevation + m_MinOffsetTop, MaxZ) ||
                MathUtility.IsEqual(dLevelElevation + m_MinOffsetTop, MaxZ))
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// 查找当前视图下的所有开洞
        /// </summary>
        private void FindAllOpenings()
        {
            // Clearing first matters, because Dictionary.Add throws on a key that is already
            // present.
            m_dictOpeningElements.Clear();

            // The collector is limited to the active view, and only Generic Model instances that
            // carry the opening schema are kept.
            IList<Autodesk.Revit.DB.Element> opens = new FilteredElementCollector(m_curDoc, m_actUIDoc.ActiveView.Id)
                                                .OfCategory(BuiltInCategory.OST_GenericModel)
                                                .WhereElementIsNotElementType()
                                                .ToElements();
            foreach (Autodesk.Revit.DB.Element item in opens)
            {
                if (OpeningXData.IsIncludeSchema(item))
                {
                    m_dictOpeningElements.Add(item, true);
                }
            }
        }

        /// <summary>
        /// 获取所有满足要求的洞口信息
        /// </summary>
        private void SelectOpenings(ref Dictionary<Autodesk.Revit.DB.Element, bool> dictOpeningElements)
        {
            FindAllOpenings();
            double dPokeScale = UnitUtility.MMToFeet(Convert.ToDouble(HYTextBox_PokeScale.Text));

            // 加载开洞XData信息
            OpeningXData openingXData = new OpeningXData();
            if (null == openingXData)
            {
                return;
            }

            // While adding rows is allowed, the grid keeps a trailing new row. Each added row
            // therefore lands at Count - 2, and its number column starts at 1: Count is 1 when the
            // first row's values are built.
            dataGridViewSelect.AllowUserToAddRows = true;

            foreach (Autodesk.Revit.DB.Element opening in m_dictOpeningElements.Keys)
            {
                FamilyInstance famIns = opening as FamilyInstance;
                if (famIns == null)
                {
                    continue;
                }

                // Openings whose host is a structural framing family instance are skipped.
                if (famIns.Host is FamilyInstance)
                {
                    FamilyInstance hostIns = famIns.Host as FamilyInstance;
                    var categoryId = Convert.ToInt32(BuiltInCategory.OST_StructuralFraming);
                    if (hostIns.Category.Id.IntegerValue == categoryId)
                    {
                        continue;
                    }
                }

                // The one XData object is refilled for each element before its fields are read
                // below.
                openingXData.ReadOpeningXData(opening);

                // Floor-hosted openings skip the size filter and are always flagged false, but
                // only when their level is the active view's level.
                if (famIns.Host is Floor)
                {
                    ElementId levelId = famIns.LevelId;
                    if (levelId == null || levelId.IntegerValue == -1)
                    {
                        continue;
                    }
                    Level strucLevel = m_curDoc.GetElement(levelId) as Level;
                    if (strucLevel == null)
                    {
                        continue;
                    }

                    Level curLevel = m_curDoc.ActiveView.GenLevel;
                    // 过滤掉不在当前视图标高的洞口
                    if (strucLevel.UniqueId != curLevel.UniqueId)
                    {
                        continue;
                    }

                    dataGridViewSelect.Rows.Add(new object[] { dataGridViewSelect.Rows.Count, openingXData.m_strAxisX, 
                        openingXData.m_strAxisY, openingXData.m_strHostObject, openingXData.m_strOpeningSize });
                    // The element is stored in the row Tag, which is how double-click and the
                    // locate button find it again.
                    dataGridViewSelect.Rows[dataGridViewSelect.Rows.Count - 2].Tag = opening;

                    dictOpeningElements.Add(opening, false);
                }
                else
                {
                    // 判断是否满足最小边长
                    if (MathUtility.LessThan(openingXData.m_dWidth, dPokeScale) &&
                        MathUtility.LessThan(openingXData.m_dHeight, dPokeScale))
                    {
                        continue;
                    }

                    if (openingXData.m_eOpeningProfile == (int)EOpeningProfile.Rect)
                    {
                        dataGridViewSelect.Rows.Add(new object[] { dataGridViewSelect.Rows.Count, openingXData.m_strAxisX, 
                            openingXData.m_strAxisY, openingXData.m_strHostObject, openingXData.m_strOpeningSize });
                        dataGridViewSelect.Rows[dataGridViewSelect.Rows.Count - 2].Tag = opening;

                        // Only an opening that crosses the view's top clip plane (min < top clip
                        // elevation < max) is stored as false.
                        if (!IsUpperThanViewMinOffset(openingXData.m_dMinZ, openingXData.m_dMaxZ))
                        {
                            dictOpeningElements.Add(opening, true);
                        }
                        else
                        {
                            dictOpeningElements.Add(opening, false);
                        }
                    }
                    else
                    {
                        // Non-rectangular openings are listed and always flagged true.
                        dataGridViewSelect.Rows.Add(new object[] { dataGridViewSelect.Rows.Count, openingXData.m_strAxisX, 
                            openingXData.m_strAxisY, openingXData.m_strHostObject, openingXData.m_strOpeningSize });
                        dataGridViewSelect.Rows[dataGridViewSelect.Rows.Count - 2].Tag = opening;

                        dictOpeningElements.Add(opening, true);
                    }
                }
            }

            // Turning this off removes the trailing new row, so users cannot add rows.
            dataGridViewSelect.AllowUserToAddRows = false;
        }

        private void HYTextBox_PokeScale_TextChanged(object sender, EventArgs e)
        {
            // Empty text is ignored, so the grid keeps its rows while the value is being retyped.
            if (HYTextBox_PokeScale.Text == string.Empty)
            {
                return;
            }

            // One specific string is cleared instead of being used, and no rebuild happens.
            if (HYTextBox_PokeScale.Text == StringTable.StringTable.GetToString(3246))
            {
                HYTextBox_PokeScale.Text = "";
                return;
            }

            // Each accepted edit rebuilds the grid and the map and passes the new map to the
            // command.
            dataGridViewSelect.Rows.Clear();
            Dictionary<Autodesk.Revit.DB.Element, bool> dictOpeningElements = new Dictionary<Autodesk.Revit.DB.Element, bool>();
            SelectOpenings(ref dictOpeningElements);

            CmdOpeningDimension.SetOpenings(dictOpeningElements);
        }

        /// <summary>
        /// The custom prefix enables the prefix box and disables the counting option.
        /// </summary>
        private void radioButton_CustomizePrefix_CheckedChanged(object sender, EventArgs e)
        {
            textBox_DimPrefix.Enabled = true;
            checkBox_DimensionPro.Enabled = false;
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both buttons. The location dropdown reads the
        /// Checked state, so it ends up right whichever handler runs last.
        /// </summary>
        private void radioButton_DimensionControl_CheckedChanged(object sender, EventArgs e)
        {
            textBox_DimPrefix.Enabled = false;
            checkBox_DimensionPro.Enabled = true;
            comboBoxHoleLocationType.Enabled = radioButton_DimensionControl.Checked;
        }

        /// <summary>
        /// 绘制选择框
        /// </summary>
        private void ChangeSelectElementByName(Autodesk.Revit.DB.Element element)
        {
            // A row whose Tag holds no element does nothing.
            if (element == null)
            {
                return;
            }
            // 操作模型
            List<Autodesk.Revit.DB.Element> selElem = new List<Autodesk.Revit.DB.Element>();
            selElem.Add(element);

            // The element becomes the only selection in the document.
            Assist.RevitVersionFuncs.SetSelection(m_actUIDoc.Selection, selElem);

            UIView curView = null;
            // Finds the open UI view that shows the active view, since zooming works on a UIView.
            foreach (UIView view in m_actUIDoc.GetOpenUIViews())
            {
                if (view.ViewId.Equals(m_actUIDoc.ActiveView.Id))
                {
                    curView = view;
                    break;
                }
            }

            // 缩放显示到指定范围
            BoundingBoxXYZ envelop = element.get_BoundingBox(m_actUIDoc.Document.ActiveView);
            XYZ corner1 = envelop.Min;
            XYZ corner2 = envelop.Max;
            // The box is widened by 30 ft along its own diagonal at each end. For a box from
            // (0,0,0) to (3,4,0), the direction is (0.6,0.8,0), and the corners become (-18,-24,0)
            // and (21,28,0).
            XYZ direction = (corner2 - corner1).Normalize();
            corner1 = corner1 + direction.Negate() * 30;
            corner2 = corner2 + direction * 30;

            // This relies on the element having a bounding box in the active view and on the
            // active view being open.
            curView.ZoomAndCenterRectangle(corner1, corner2);
        }

        private void FuntionSelect(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header has row index -1 and is ignored.
            if (e.RowIndex == -1)
            {
                return;
            }
            Autodesk.Revit.DB.Element opening = dataGridViewSelect.Rows[e.RowIndex].Tag as Autodesk.Revit.DB.Element;

            ChangeSelectElementByName(opening);
        }

        private void SelectDataGridForView(object sender, EventArgs e)
        {
            // The grid is single-select with full rows, so the first selected row is the only one.
            if (dataGridViewSelect.SelectedRows.Count == 0)
            {
                return;
            }
            Autodesk.Revit.DB.Element opening = dataGridViewSelect.SelectedRows[0].Tag as Autodesk.Revit.DB.Element;

            ChangeSelectElementByName(opening);
        }

        /// <summary>
        /// True means the label-property radio is chosen rather than a custom prefix.
        /// </summary>
        public bool IsRadExtractDimensionChecked()
        {
            if (radioButton_DimensionControl.Checked)
            {
                return true;
            }

            return false;
        }

        public int GetHoleLocationType()
        {
            // Re-matches the dropdown text against its entries, giving 0, 1 or 2.
            return GetHoleLocationTypeIndex(comboBoxHoleLocationType.Text);
        }


        /// <summary>
        /// 标注类型
        /// </summary>
        public void GetDimSelected(ref EDimItemType rectOpeningDimType, ref EDimItemType circleOpeningDimType)
        {
            // Index 0 maps to length only, 1 to width only and 2 to full size. An index of -1
            // leaves the argument as the caller passed it.
            if (comboBoxDimSelectRightRect.SelectedIndex == 0)
            {
                rectOpeningDimType = EDimItemType.E_OnlyLength;
            }
            else if (comboBoxDimSelectRightRect.SelectedIndex == 1)
            {
                rectOpeningDimType = EDimItemType.E_OnlyWidth;
            }
            else if (comboBoxDimSelectRightRect.SelectedIndex == 2)
            {
                rectOpeningDimType = EDimItemType.E_Size;
            }

            // The circle dropdown uses the same mapping as the rectangle dropdown.
            if (comboBoxDimSelectRightCircle.SelectedIndex == 0)
            {
                circleOpeningDimType = EDimItemType.E_OnlyLength;
            }
            else if (comboBoxDimSelectRightCircle.SelectedIndex == 1)
            {
                circleOpeningDimType = EDimItemType.E_OnlyWidth;
            }
            else if (comboBoxDimSelectRightCircle.SelectedIndex == 2)
            {
                circleOpeningDimType = EDimItemType.E_Size;
            }
        }

        /// <summary>
        /// 自定义前缀
        /// </summary>
        public string GetDimPrefix()
        {
            // The text is returned whichever radio is chosen; IsRadExtractDimensionChecked tells
            // which prefix source applies.
            return textBox_DimPrefix.Text;
        }

        /// <summary>
        /// 几何洞标注是否统计洞口数量
        /// </summary>
        /// <returns></returns>
        public bool IsChkDimensionPro()
        {
            // The caller reads this to decide whether opening counts are included.
            return checkBox_DimensionPro.Checked;
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys first. Escape closes it, which runs the save in
        /// FormClosing and the Escape forwarding in FormClosed.
        /// </summary>
        private void ConfigForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys nKeyCodeEvent = e.KeyCode;
                if (nKeyCodeEvent == Keys.Escape)
                {
                    this.Close();
                }
            }
            catch { }
        }
    }
}
