/*
 * Runs a Revit command that lets the user box-select opening family instances again and again and
 * annotates them in the active plan view. After a configuration dialog, a modeless main form stays
 * open. Each pass reads its settings from that form: dimension types, prefix, extraction mode and
 * locating mode. Each pass draws a filled-region outline for openings flagged in the static
 * dictionary, then either places tags or writes a dimension table, and then draws tracking
 * dimensions from each opening to the nearest wall or column edge. The links from an opening to
 * its tag, outline and tracking lines are read from and written back to that opening's extended
 * data through OpeningXData. MassSelectionFilter reads the same static dictionary, which is passed
 * by reference to the main form and exposed through GetOpenings and SetOpenings.
 */
namespace Structure_OpeningCreate.Cmd
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Assist;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using HYCodeBase;
    using HYCodeBase.Math;
    using HYCodeBase.WinForm;
    using HYView;
    using WelviVio.Controls;
    using WelviVio.Revit;
    using Structure_OpeningCommon;
    using Structure_OpeningCommon.DataEnum;
    using Structure_OpeningCommon.Opening2D;
    using Structure_OpeningCommon.OpeningDim;
    using Structure_OpeningCommon.OpeningEX;
    using Structure_OpeningCommon.Public;
    using Structure_OpeningCommon.ProvideData2TrackDim;
    using Structure_OpeningCommon.TrackDim;
    using Structure_OpeningCreate;
    using Structure_OpeningCreate.ConfigForm;

    /// <summary>
    ///   墙洞预留标注
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdOpeningDimension : IExternalCommand
    {
        /// <summary>
        /// Set at the start of Execute and used by every helper, so the helpers depend on Execute
        /// having run first.
        /// </summary>
        private Document doc;
        private UIDocument uidoc;
        /// <summary>
        /// Resolved once in Execute, and CreateOpening uses all three to draw each outline; Execute
        /// stops before picking if any of them is missing.
        /// </summary>
        private GraphicsStyle lineStyle;
        private LinePatternElement linePatternEle;
        private FilledRegionType filledRegionType;

        /// <summary>
        /// Maps each candidate opening element to whether its 2D outline should be generated. It is
        /// static so the selection filter can reach it through GetOpenings.
        /// </summary>
        private static Dictionary<Element, bool> dicOpenings = null;

        /// <summary>
        ///   发送消息(对话框消息)
        /// </summary>
        /// <param name="hwnd">接受消息的窗口句柄</param>
        /// <param name="wMsg">消息类型</param>
        /// <param name="wParam">wParam参数</param>
        /// <param name="lParam">lParam参数</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        ///  External command entry point invoked by the Revit application
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            this.uidoc = commandData.Application.ActiveUIDocument;
            this.doc = this.uidoc.Document;

            // If SwitchView does not report success, the command fails before any form is shown.
            if (SwitchView.SetUsableView(CmdViewType.Structure3DView, commandData) != Result.Succeeded)
            {
                return Result.Failed;
            }

            //数据配置：
            OpeningSignForm configForm = new OpeningSignForm(this.uidoc);
            // Cancelling the configuration dialog ends the command as a success with nothing
            // changed.
            if (configForm.ShowDialog() == DialogResult.Cancel)
            {
                configForm.Dispose();
                return Result.Succeeded;
            }

            //数据配置非日制法：
            IntPtr currentHandle = Process.GetCurrentProcess().MainWindowHandle;
            // The main form is shown modeless and owned by Revit's main window, so it stays open
            // while the user picks in the view; the shared dictionary is passed to it by
            // reference.
            WindowHandle hwndHost = new WindowHandle(currentHandle);
            OpeningSignMainForm mainForm = new OpeningSignMainForm(hwndHost, this.uidoc, ref dicOpenings);
            mainForm.Show(hwndHost);

            //主窗口获取焦点
            int WM_SETFOCUS = 7;
            // Sends WM_SETFOCUS (message 7) to the Revit main window after the modeless form
            // appears.
            SendMessage(hwndHost.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);

            //控制参数
            double dLevelElev = this.GetLevel();

            //获取开洞族填充区、填充线、单位标高形式族类型
            CreateOpening2D lineStyleData = new CreateOpening2D(this.doc);
            // The as-casts yield null when a style lookup returns nothing or an element of another
            // type, which the check below catches.
            this.lineStyle = lineStyleData.GetOpening2DLineStyle() as GraphicsStyle;
            this.linePatternEle = lineStyleData.GetOpening2DLineStylePattern() as LinePatternElement;
            this.filledRegionType = lineStyleData.GetOpening2DFilledRegionType() as FilledRegionType;

            //构造数据结构
            if (this.lineStyle == null || this.linePatternEle == null || this.filledRegionType == null)
            {
                // If any style is missing, the form is closed and the command still returns
                // Succeeded without drawing anything.
                mainForm.Close();
                return Result.Succeeded;
            }

            Selection curSel = this.uidoc.Selection;
            // The filter restricts rectangle picks to schema-bearing elements that are keys of the
            // shared dictionary.
            ISelectionFilter rectSelFilter = new MassSelectionFilter();

            //创建洞口标注
            OpeningDim opDim = new OpeningDim(this.doc);

            //创建标注
            OpeningXData odXData = new OpeningXData();

            //变量：
            EDimItemType eCircleDimType = EDimItemType.None;
            EDimItemType eRectDimType = EDimItemType.None;
            // Stays Succeeded unless a pass throws something other than a cancel.
            Result result = Result.Succeeded;

            using (TransactionGroup transGroup = new TransactionGroup(this.doc))
            {
                try
                {
                    // Each pass commits its own transactions inside this group, and the finally
                    // block assimilates the group into one undo entry.
                    transGroup.Start();

                    // Each iteration is one rectangle pick; the loop only ends through the catch
                    // below, which pressing Esc reaches via OperationCanceledException.
                    while (true)
                    {
                        //变量
                        eCircleDimType = EDimItemType.None;
                        // Reset on every pass so that dimension types from a previous pass never
                        // carry into the next one.
                        eRectDimType = EDimItemType.None;

                        try
                        {
                            //开洞
                            List<FamilyInstance> selOpenings =
                                curSel.PickElementsByRectangle(rectSelFilter, StringTable.StringTable.GetString(4868))
                                    .Cast<FamilyInstance>()
                                    .ToList();

                            //写开洞单位设备高程(开洞无数据需要转化)
                            //写开洞单位选中与否标志
                            foreach (FamilyInstance familyInst in selOpenings)
                            {
                                // Matches by UniqueId instead of by reference; only openings whose
                                // flag is true get an outline, and CreateOpening skips any opening
                                // that already stores a 2D id.
                                foreach (Element ele0 in dicOpenings.Keys)
                                {
                                    if (familyInst.UniqueId == ele0.UniqueId)
                                    {
                                        if (dicOpenings[ele0])
                                        {
                                            this.CreateOpening(familyInst, odXData, dLevelElev);
                                        }
                                    }
                                }
                            }

                            //标注
                            XYZ refDir = new XYZ(1, 1, 0);
                            // In extract mode, tags are placed per opening and refDir may be
                            // recomputed from a picked tag point; otherwise a dimension table is
                            // written and refDir keeps its default of (1,1,0).
                            if (mainForm.IsRadExtractDimensionChecked())
                            {
                                //自动提取标注参数
                                this.OpeningDim(selOpenings, dLevelElev, odXData, opDim, mainForm, out refDir);
                            }
                            else
                            {
                                //所选标注类型
                                mainForm.GetDimSelected(ref eRectDimType, ref eCircleDimType);

                                //标注简称
                                string dimPrefix = mainForm.GetDimPrefix();
                                // An empty prefix shows a message and goes straight to the next
                                // pick, with no table and no tracking dimensions.
                                if (dimPrefix == "")
                                {
                                    HYMessageBox.Show(StringTable.StringTable.GetString(4882));
                                    continue;
                                }

                                //写标注信息
                                List<Element> familyInsts = selOpenings.Cast<Element>().ToList();
                                // If the table cannot be written, the pass skips the tracking
                                // dimensions and the selection reset.
                                if (opDim.DimOpeningTable(commandData, familyInsts, dimPrefix, eRectDimType, eCircleDimType) == false)
                                {
                                    continue;
                                }
                            }

                            //创建跟踪素线标注
                            this.CreateOpeningTrackDim(selOpenings, odXData, opDim, refDir, dLevelElev, mainForm.GetHoleLocationType());

                            //清空选择
                            List<Element> list = new List<Element>();
                            // Clearing the selection and refreshing lets the next rectangle pick
                            // start from an empty selection.
                            RevitVersionFuncs.SetSelection(this.uidoc.Selection, list);
                            this.uidoc.RefreshActiveView();
                        }
                        catch (Exception ex)
                        {
                            // Esc ends the picks; any other error is logged and reported as a failure.
                            if (!(ex is Autodesk.Revit.Exceptions.OperationCanceledException))
                            {
                                ExceptionLog.WriteLog(ex.Message, true);
                                message = ex.Message;
                                result = Result.Failed;
                            }
                            // Both a cancel and a failure leave the loop, and work committed by
                            // earlier passes stays in the group.
                            break;
                        }
                    }

                    mainForm.Close();
                }
                catch (Exception ex)
                {
                    // On an error outside the pick loop the group is rolled back, and the
                    // exception is logged and rethrown to Revit.
                    transGroup.RollBack();
                    ExceptionLog.WriteLog(ex.Message, true);
                    throw;
                }
                finally
                {
                    // Runs on every exit path and closes the log file.
                    ExceptionLog.CloseLogFile();
                    transGroup.Assimilate();
                }
            }

            return result;
        }

        /// <summary>
        ///   跟踪栅格线创建
        /// </summary>
        /// <param name="openings"></param>
        /// <param name="odXData"></param>
        /// <param name="opDim"></param>
        /// <param name="refDir"></param>
        /// <param name="dLevelElev"></param>
        /// <param name="iHoleLocType">定位方式</param>
        private void CreateOpeningTrackDim(List<FamilyInstance> openings, OpeningXData odXData, OpeningDim opDim, XYZ refDir, double dLevelElev, int iHoleLocType)
        {
            // For each opening with readable extended data, this deletes its previous tracking
            // lines and draws new dimensions from the insertion point to an edge point found by
            // GetRecentPoint. It then stores the new line ids back on the opening.
            foreach (FamilyInstance familyInst in openings)
            {
                if (odXData.ReadOpeningXData(familyInst))
                {
                    XYZ ptLoc = odXData.m_position;
                    int openType = odXData.m_eOpeningProfile;
                    string uniqueId = odXData.m_strDimUniqueId;
                    XYZ dir = odXData.m_directionProfile.Normalize(); //默认BasisY旋转而来
                    string strHostId = odXData.m_strHostUniqueId;
                    double dAngle = odXData.m_dAngle;
                    bool bIsDim = false;
                    double width = odXData.m_dWidth;
                    double h = odXData.m_dHeight;
                    // Ids of the tracking lines stored by an earlier run; they are deleted before
                    // new ones are drawn.
                    List<string> lstUniqueIds = odXData.m_lstLineGuid;

                    //判断该门洞是否选中：
                    //显示标注
                    if (odXData.IsContainOpeningObj(familyInst, out bIsDim))
                    {
                        //获取该开洞所插入墙或楼板，获得Host
                        Element ele = this.doc.GetElement(strHostId);
                        // Openings whose stored host no longer exists are skipped.
                        if (ele == null)
                        {
                            continue;
                        }

                        TrackDimData tDimData = new TrackDimData(this.doc);
                        // New dimensions are drawn only when deleting the old lines succeeds;
                        // otherwise the opening is left as it was.
                        if (tDimData.DeleteDimLine(lstUniqueIds))
                        {
                            XYZ dirToWall = XYZ.Zero; 
                            XYZ refDirNormalize = null; //标注方向
                            // The start point sits at the view's level elevation, so all dimension
                            // geometry lies in the level's plane.
                            XYZ ptStart = new XYZ(ptLoc.X, ptLoc.Y, dLevelElev); //标注起始点
                            XYZ ptEnd = null;
                            // The host's bounding box in the active view bounds the edge search in
                            // GetRecentPoint.
                            BoundingBoxXYZ bound = ele.get_BoundingBox(this.doc.ActiveView);
                            ReferenceArray references = new ReferenceArray();
                            XYZ ptFlagNormalize = XYZ.Zero;
                            List<string> lstLineUID = new List<string>();
                            List<XYZ> lstPoints = new List<XYZ>();
                            Line dimLine = null;
                            List<DimData> lstDimData = new List<DimData>();

                            if (ele is Floor)
                            {
                                // A rectangular floor opening (profile 0) gets one dimension along
                                // the global X axis; any other profile gets two perpendicular
                                // dimensions rotated by the stored angle.
                                if (openType == 0)//矩形
                                {
                                    dirToWall = XYZ.BasisX;

                                    //插入点往外寻找第一个交点
                                    if (this.GetRecentPoint(bound, dirToWall, ptStart, out ptEnd, strHostId, false, iHoleLocType) == false || ptEnd == null)
                                    {
                                        continue;
                                    }

                                    // The found point is flattened to the start's elevation so the
                                    // dimension line stays horizontal.
                                    ptEnd = new XYZ(ptEnd.X, ptEnd.Y, ptStart.Z);

                                    // If the edge point coincides with the start (closer than
                                    // 0.0001 internal units), the search direction stands in for
                                    // the undefined direction between them.
                                    if (ptEnd.DistanceTo(ptStart) < 0.0001)
                                    {
                                        ptFlagNormalize = dirToWall;
                                    }
                                    else
                                    {
                                        ptFlagNormalize = (ptEnd - ptStart).Normalize();
                                    }

                                    //设置标注方向
                                    refDirNormalize = this.SetDimDir(refDir, ptFlagNormalize);
                                    // SetDimDir returns null only when one of its inputs is null.
                                    if (refDirNormalize == null)
                                    {
                                        continue;
                                    }

                                    // The last argument is 0 for rectangles; the circular branches
                                    // pass half the width or half the height instead.
                                    dimLine = tDimData.CreateDimLine(ptFlagNormalize, refDirNormalize, ptEnd, ptStart, 0);

                                    lstPoints.Add(ptEnd);
                                    lstPoints.Add(ptStart);

                                    // GetReference receives lstLineUID by reference, and whatever
                                    // ids it holds afterwards are written to the opening by
                                    // SetLineUniqueId.
                                    references = tDimData.GetReference(ref lstLineUID, lstPoints, refDirNormalize);
                                    if (references == null || references.IsEmpty)
                                    {
                                        continue;
                                    }

                                    DimData tDData = new DimData(dimLine, references);
                                    lstDimData.Add(tDData);
                                }
                                else //圆形
                                {
                                    dirToWall = XYZ.BasisX;
                                    // Rotates the X axis about Z by the stored angle; for example,
                                    // an angle of π/2 turns (1,0,0) into (0,1,0).
                                    dirToWall = Transform.CreateRotation(XYZ.BasisZ, dAngle).OfVector(dirToWall);

                                    //插入点往外寻找第一个交点
                                    if (this.GetRecentPoint(bound, dirToWall, ptStart, out ptEnd, strHostId, true, iHoleLocType) == false || ptEnd == null)
                                    {
                                        continue;
                                    }

                                    ptEnd = new XYZ(ptEnd.X, ptEnd.Y, ptStart.Z);

                                    if (ptEnd.DistanceTo(ptStart) < 0.0001)
                                    {
                                        ptFlagNormalize = dirToWall;
                                    }
                                    else
                                    {
                                        ptFlagNormalize = (ptEnd - ptStart).Normalize();
                                    }

                                    //设置标注方向
                                    refDirNormalize = this.SetDimDir(refDir, ptFlagNormalize);
                                    if (refDirNormalize == null)
                                    {
                                        continue;
                                    }

                                    dimLine = tDimData.CreateDimLine(ptFlagNormalize, refDirNormalize, ptEnd, ptStart, width / 2);

                                    lstPoints.Add(ptEnd);
                                    // The references are the edge point plus the two points half
                                    // the width on either side of the centre. For example, width
                                    // 2, direction (1,0,0) and centre (0,0,z) give (-1,0,z) and
                                    // (1,0,z).
                                    lstPoints.Add(ptStart + ptFlagNormalize.Negate() * width / 2);
                                    lstPoints.Add(ptStart + ptFlagNormalize * width / 2);

                                    references = tDimData.GetReference(ref lstLineUID, lstPoints, refDirNormalize);
                                    if (references == null || references.IsEmpty)
                                    {
                                        continue;
                                    }

                                    DimData tDData = new DimData(dimLine, references);
                                    lstDimData.Add(tDData);

                                    //第二条标注线
                                    dirToWall = XYZ.BasisZ.CrossProduct(dirToWall); //Z X dirToWall

                                    //插入点往外寻找第一个交点
                                    if (this.GetRecentPoint(bound, dirToWall, ptStart, out ptEnd, strHostId, true, iHoleLocType) == false || ptEnd == null)
                                    {
                                        // A failure here skips the whole opening, so the first
                                        // dimension already collected in lstDimData is not created
                                        // either.
                                        continue;
                                    }

                                    // The second search runs along Z × the first direction (for
                                    // example, (1,0,0) becomes (0,1,0)) and uses half the height
                                    // instead of half the width.
                                    ptEnd = new XYZ(ptEnd.X, ptEnd.Y, ptStart.Z);

                                    if (ptEnd.DistanceTo(ptStart) < 0.0001)
                                    {
                                        ptFlagNormalize = dirToWall;
                                    }
                                    else
                                    {   
                                        ptFlagNormalize = (ptEnd - ptStart).Normalize();
                                    }

                                    //设置标注方向
                                    refDirNormalize = this.SetDimDir(refDir, ptFlagNormalize);
                                    if (refDirNormalize == null)
                                    {
                                        continue;
                                    }

                                    dimLine = tDimData.CreateDimLine(ptFlagNormalize, refDirNormalize, ptEnd, ptStart, h / 2);

                                    // The points are cleared so that the second reference set
                                    // holds only this dimension's points, while lstLineUID keeps
                                    // growing across both dimensions.
                                    lstPoints.Clear();
                                    lstPoints.Add(ptEnd);
                                    lstPoints.Add(ptStart + ptFlagNormalize.Negate() * h / 2);
                                    lstPoints.Add(ptStart + ptFlagNormalize * h / 2);

                                    references = tDimData.GetReference(ref lstLineUID, lstPoints, refDirNormalize);
                                    if (references == null || references.IsEmpty)
                                    {
                                        continue;
                                    }

                                    tDData = new DimData(dimLine, references);
                                    lstDimData.Add(tDData);
                                }
                            }
                            else if (ele is Wall)
                            {
                                //特殊处理平行于X洞口的标注方向
                                if (dir.AngleTo(refDir) < Math.PI / 2)
                                {
                                    // For walls, the side of the dimension comes from the profile
                                    // direction, reversed when it lies within 90 degrees of refDir
                                    // so that it points away from the reference direction.
                                    refDirNormalize = dir.Negate().Normalize();
                                }
                                else
                                {
                                    refDirNormalize = dir.Normalize();
                                }

                                #region 墙：
                                //沿Z轴寻找离插入点最近的边线交点,先获得ptEnd
                                dirToWall = XYZ.BasisZ.CrossProduct(dir).Normalize(); //Z X dir

                                // Searches along Z × dir, the in-plan perpendicular of the profile
                                // direction; for example, dir (0,1,0) gives (-1,0,0).
                                if (this.GetRecentPoint(bound, dirToWall, ptStart, out ptEnd, strHostId, true, iHoleLocType) == false || ptEnd == null)
                                {
                                    continue;
                                }

                                ptEnd = new XYZ(ptEnd.X, ptEnd.Y, ptStart.Z); //设置标高
                                if (ptEnd.DistanceTo(ptStart) < 0.0001)
                                {
                                    ptFlagNormalize = dirToWall;
                                }
                                else
                                {

                                    ptFlagNormalize = (ptEnd - ptStart).Normalize();
                                }

                                // Rectangles are dimensioned to the insertion point; other
                                // profiles are dimensioned to both sides at half the width.
                                if (openType == 0)
                                {
                                    dimLine = tDimData.CreateDimLine(ptFlagNormalize, refDirNormalize, ptEnd, ptStart, 0);
                                    lstPoints.Add(ptEnd);
                                    lstPoints.Add(ptStart);
                                }
                                else
                                {
                                    dimLine = tDimData.CreateDimLine(ptFlagNormalize, refDirNormalize, ptEnd, ptStart, width / 2);
                                    lstPoints.Add(ptEnd);
                                    lstPoints.Add(ptStart + ptFlagNormalize.Negate() * width / 2);
                                    lstPoints.Add(ptStart + ptFlagNormalize * width / 2);
                                }

                                references = tDimData.GetReference(ref lstLineUID, lstPoints, refDirNormalize);
                                if (references == null || references.IsEmpty)
                                {
                                    continue;
                                }

                                DimData tDData = new DimData(dimLine, references);
                                lstDimData.Add(tDData);
                                #endregion
                            }

                            // All dimensions collected for this opening are created together,
                            // which happens only if every step of its branch succeeded.
                            tDimData.CreateDim(lstDimData);

                            //生成2D族:也可根据前面参数创建
                            Transaction tran = new Transaction(this.doc, StringTable.StringTable.GetString(4902));
                            try
                            {
                                // The new tracking line ids are saved in their own transaction; if
                                // saving fails, it is rolled back and the error is not reported.
                                tran.Start();

                                //写墙跟踪栅格线UniqueID
                                odXData.SetLineUniqueId(lstLineUID, familyInst);

                                tran.Commit();
                            }
                            catch (Exception)
                            {
                                tran.RollBack();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   设置标注方向
        /// </summary>
        /// <param name="refDir"></param>
        /// <param name="ptFlagNormalize"></param>
        /// <returns></returns>
        private XYZ SetDimDir(XYZ refDir, XYZ ptFlagNormalize)
        {
            // A null input yields null, which callers treat as a reason to skip the opening.
            if (refDir == null || ptFlagNormalize == null)
            {
                return null;
            }

            // Takes the in-plan perpendicular of ptFlagNormalize and reverses it when it lies
            // within 90 degrees of refDir. For example, Z × (1,0,0) = (0,1,0) is 45 degrees from
            // (1,1,0), so the result becomes (0,-1,0).
            XYZ refDirNormalize = XYZ.BasisZ.CrossProduct(ptFlagNormalize).Normalize(); //Z X ptFlag
            if (MathUtility.LessThan(refDirNormalize.AngleTo(refDir), Math.PI / 2))
            {
                refDirNormalize = refDirNormalize.Negate().Normalize();
            }

            return refDirNormalize;
        }

        /// <summary>
        ///   寻找开洞最近的交点
        /// </summary>
        /// <param name="bound"></param>
        /// <param name="dir"></param>
        /// <param name="ptIntersect"></param>
        /// <param name="refPoint"></param>
        /// <param name="hostId"></param>
        /// <param name="bAxis"></param>
        /// <param name="iHoleLocType">定位方式</param>
        /// <returns></returns>
        private bool GetRecentPoint(BoundingBoxXYZ bound, XYZ dir, XYZ ptIntersect, out XYZ refPoint, string hostId, bool bAxis, int iHoleLocType)
        {
            // Builds a probe segment 200 units long centred on the point (100 each way along dir)
            // and asks TrackDimensions for the nearest wall or structural column point within the
            // host's bounds.
            XYZ minBound = bound.Min;
            XYZ maxBound = bound.Max;

            XYZ ptStart = ptIntersect + dir * 100;

            XYZ ptEnd = ptIntersect + dir.Negate() * 100;

            List<BuiltInCategory> builtInCats = new List<BuiltInCategory>();
            builtInCats.Add(BuiltInCategory.OST_Walls);
            builtInCats.Add(BuiltInCategory.OST_StructuralColumns);

            // bAxis is passed through unchanged; callers pass false only for rectangular floor
            // openings.
            TrackDimensions dvParameters = new TrackDimensions(this.doc, ptIntersect, ptStart, ptEnd, hostId, bAxis);

            refPoint = dvParameters.GetRecentPt(minBound, maxBound, 0, builtInCats, iHoleLocType) as XYZ;
            // A null result from GetRecentPt, or a result that is not an XYZ, makes this return
            // false.
            if (refPoint == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///   洞口标注
        /// </summary>
        /// <param name="openings">选中Opening</param>
        /// <param name="dLevelElev"></param>
        /// <param name="odXData"></param>
        /// <param name="opDim"></param>
        /// <param name="mainForm"></param>
        /// <param name="refDir">参考方向</param>
        private void OpeningDim(List<FamilyInstance> openings, double dLevelElev, OpeningXData odXData, OpeningDim opDim, OpeningSignMainForm mainForm, out XYZ refDir)
        {
            bool isOneInst = false;
            // With exactly one opening, the user picks the tag location; with several, each tag is
            // offset by (4,4,0) from its opening, so no prompt appears.
            if (openings.Count == 1)
            {
                isOneInst = true;
            }

            // These keep the values from the last processed opening, so refDir is derived from
            // them only in the single-opening case.
            XYZ ptLoc =null;
            XYZ ptLocDim = null;
            //选中洞口开始标注
            foreach (FamilyInstance familyInst in openings)
            {
                if (odXData.ReadOpeningXData(familyInst))
                {
                    //位置
                    ptLoc = odXData.m_position;
                    int openType = odXData.m_eOpeningProfile;
                    string strDimUniId = odXData.m_strDimUniqueId;
                    bool isDimChecked = false;

                    //IsContain
                    if (odXData.IsContainOpeningObj(familyInst, out isDimChecked))
                    {
                        //需要删除以前的标注
                        opDim.DeleteOpeningDim(ref strDimUniId);
                
                        //获取配置数据中的宽度、高度、非日制标记
                        if (this.SetDimFamInst(familyInst, mainForm, openType))
                        {
                            // When the form's option is unchecked, the flag read by
                            // IsContainOpeningObj is overridden to false before the tag is
                            // created.
                            if (mainForm.IsChkDimensionPro() == false)
                            {
                                isDimChecked = false;
                            }

                            //创建2D标注
                            //需要存储标注2D族的UniqueId
                            if (isOneInst)
                            {
                                ptLocDim = this.uidoc.Selection.PickPoint(StringTable.StringTable.GetString(4936));
                            }
                            else
                            {
                                ptLocDim = ptLoc + new XYZ(4, 4, 0); //随意给个偏移位置
                            }

                            IndependentTag tag = opDim.CreateDim(ptLoc, ptLocDim, isDimChecked, familyInst);
                            if (tag != null)
                            {
                                //写tag的UN
                                Transaction tran = new Transaction(this.doc, StringTable.StringTable.GetString(4960));
                                // The new tag's UniqueId is saved on the opening; later runs read
                                // it back and pass it to DeleteOpeningDim.
                                try
                                {
                                    tran.Start();
                                    odXData.SetDimUniqueId(tag.UniqueId, familyInst);
                                    tran.Commit();
                                }
                                catch (Exception)
                                {
                                    tran.RollBack();
                                }
                            }
                        }
                    }
                }
            }

            if (isOneInst)
            {
                if (ptLoc != null && ptLocDim != null)
                {
                    XYZ tempPtLoc = new XYZ(ptLoc.X, ptLoc.Y, dLevelElev);
                    // Points from the opening, lowered to the level, toward the picked tag point;
                    // for example, an opening at (0,0) and a pick at (3,4) give (0.6,0.8,0) when
                    // the pick lies at the level's height.
                    refDir = (ptLocDim - tempPtLoc).Normalize();
                }
                else
                {
                    // Falls back to (1,1,0) when the single opening produced no tag point, and
                    // always uses it with several openings.
                    refDir = new XYZ(1, 1, 0);
                }
            }
            else
            {
                refDir = new XYZ(1, 1, 0);
            }
        }

        /// <summary>
        ///   设置标注族实例
        /// </summary>
        /// <param name="familyInst">选中开洞</param>
        /// <param name="mainForm"></param>
        /// <param name="openType"></param>
        /// <returns></returns>
        private bool SetDimFamInst(FamilyInstance familyInst, OpeningSignMainForm mainForm, int openType)
        {
            EDimItemType eCircleDimType = EDimItemType.None;
            EDimItemType eRectDimType = EDimItemType.None;
            mainForm.GetDimSelected(ref eRectDimType, ref eCircleDimType);

            // Both dimension types must be chosen even though only one applies to a given opening;
            // otherwise nothing is set, and the caller creates no tag.
            if (eCircleDimType == EDimItemType.None || eRectDimType == EDimItemType.None)
            {
                return false;
            }

            EDimItemType eDimItemType = EDimItemType.None;
            // Rectangular profiles (0) use the rectangle type and all others the circle type, as
            // in DimOpeningTable.
            if (openType == 0)//矩形
            {
                eDimItemType = eRectDimType;
            }
            else
            {
                eDimItemType = eCircleDimType;
            }

            //设置标注
            OpeningDim rectDim = new OpeningDim(this.doc);
            // Applies the chosen dimension type to the opening through a new OpeningDim on the
            // same document.
            rectDim.SetOpeningDim(eDimItemType, familyInst);

            return true;
        }

        /// <summary>
        ///   生成族
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="odXData"></param>
        /// <param name="dLevelElev"></param>
        private void CreateOpening(Element inst, OpeningXData odXData, double dLevelElev)
        {
            odXData.ReadOpeningXData(inst);
            // A stored 2D id means an outline was already drawn for this opening, so it is
            // skipped.
            if (odXData.m_str2DUniqueId != "")
            {
                return; //已经存在了开洞族
            }

            XYZ origin = odXData.m_position;
            XYZ dir = odXData.m_directionProfile;
            double w = odXData.m_dWidth;
            // The in-plan perpendicular of the profile direction; every use below normalizes it.
            XYZ normalDir = XYZ.BasisZ.CrossProduct(dir); //abs
            double wallWidth = odXData.m_dHostWidth;
            double curveLoopHeight = 0; //填充区高度
            double dDimOffset = odXData.m_dPenetrationThickness; //穿透深度

            // With zero penetration depth, the outline spans the full host width centred on the
            // insertion point. Otherwise the centre moves along dir so that the strip of depth
            // dDimOffset ends half the host width away; for example, width 0.8 and depth 0.2 shift
            // it by 0.4 - 0.1 = 0.3.
            if (MathUtility.IsEqual(dDimOffset, 0)) //暂时认为发生穿透，如果0.1mm认为标注相对墙中心对称
            {
                curveLoopHeight = wallWidth;
            }
            else //需要标注至墙边缘
            {
                origin = origin + dir.Normalize() * (wallWidth / 2 - (dDimOffset / 2));
                curveLoopHeight = dDimOffset;
            }
            
            // The outline is drawn at the view's level elevation, whatever the opening's own
            // height.
            origin = new XYZ(origin.X, origin.Y, dLevelElev); //插入点的高程等于所在视图的楼层高度

            //生成CurveLoop数据            
            //左上角
            XYZ leftTopPoint = origin + normalDir.Negate().Normalize() * w / 2 + dir.Normalize() *curveLoopHeight / 2;
            XYZ leftBottomPoint = origin + normalDir.Negate().Normalize() * w / 2 + dir.Negate().Normalize() *curveLoopHeight / 2;
            // The right corners mirror the left ones through origin. For example, origin (0,0), w
            // 2, height 1 and dir (0,1,0) give corners (1,0.5), (1,-0.5), (-1,-0.5) and (-1,0.5).
            XYZ rightBottomPoint = origin * 2 - leftTopPoint;
            XYZ rightTopPoint = origin * 2 - leftBottomPoint;

            //先创建边界
            List<CurveLoop> curveLoopList = new List<CurveLoop>();

            // The four lines are appended head to tail so the loop closes back at leftTopPoint.
            CurveLoop curveLoop = new CurveLoop();
            curveLoop.Append(Line.CreateBound(leftTopPoint, leftBottomPoint));
            curveLoop.Append(Line.CreateBound(leftBottomPoint, rightBottomPoint));
            curveLoop.Append(Line.CreateBound(rightBottomPoint, rightTopPoint));
            curveLoop.Append(Line.CreateBound(rightTopPoint, leftTopPoint));
            curveLoopList.Add(curveLoop);

            Transaction tran = new Transaction(this.doc, StringTable.StringTable.GetString(4992));
            try
            {
                tran.Start();

                //创建填充区
                FilledRegion filledRegion = null;
                ViewPlan viewPlan = this.doc.ActiveView as ViewPlan;
                // Outlines are drawn only in plan views; for any other active view, the
                // transaction is rolled back and nothing is drawn.
                if (viewPlan == null)
                {
                    tran.RollBack();
                    return;
                }

                // The region's UniqueId is written back inside this same transaction, so the
                // region and its link on the opening commit or roll back together.
                filledRegion = FilledRegion.Create(this.doc, this.filledRegionType.Id, viewPlan.Id, curveLoopList);
                filledRegion.SetLineStyleId(this.lineStyle.Id);

                List<ElementId> lstElemIdSets = new List<ElementId>();
                lstElemIdSets.Add(filledRegion.Id);
                viewPlan.SetHYProjLinePatternOverrideByElement(lstElemIdSets, this.linePatternEle);

                //回写2D_UniqueId
                odXData.Set2DUniqueId(filledRegion.UniqueId, inst);

                tran.Commit();
            }
            catch (Exception)
            {
                // Any failure is rolled back and not reported, leaving no stored 2D id for this
                // opening.
                tran.RollBack();
            }

            return;
        }

        /// <summary>
        ///   获得数据中为楼层高程，Revit中体现为"底部高度"
        /// </summary>
        /// <returns></returns>
        private double GetLevel()
        {
            //获取视图上的标高
            double dLevelElev = this.doc.ActiveView.GenLevel.Elevation;

            // Elevation of the active view's associated level; every generated outline and
            // dimension point is placed at this height.
            return dLevelElev;
        }

        /// <summary>
        /// MassSelectionFilter reads the shared dictionary through this method for every element it
        /// checks during a pick.
        /// </summary>
        public static Dictionary<Element, bool> GetOpenings()
        {
            return dicOpenings;
        }

        /// <summary>
        /// Replaces the shared reference itself, so code still holding the previous dictionary
        /// keeps seeing that one.
        /// </summary>
        public static void SetOpenings(Dictionary<Element, bool> lstElem)
        {
            dicOpenings = lstElem;
        }
    }
}
