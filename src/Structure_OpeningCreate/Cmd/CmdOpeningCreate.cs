/*
 * Runs as a Revit external command that turns opening records, imported from an XML file the user
 * chooses, into opening family instances. Execute requires a saved document and imports the
 * records. The user then picks box, level or whole-project scope, and ProcessSelectOpening narrows
 * the records by position. Filter3DModelStructOpening sorts them into four instance lists, which
 * CreatePreviewOpening draws as preview elements inside a transaction group. Call3DModelingFunc
 * shows a report form and keeps a rectangle pick running until it is cancelled, then either rolls
 * the previews back and calls Create3DModel and exports the records to XML, or just rolls back;
 * OnFailuresProcessing is attached only while the command runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Structure_OpeningCommon.DataEnum;
using Structure_OpeningCommon.DbOpening;
using Structure_OpeningCommon.Public;
using Structure_OpeningCreate.ConfigForm;
using WindowHandle = HYCodeBase.WinForm.WindowHandle;
using WelviVio.Controls;
using WelviVio.ProgressBar;
using WelviVio.Revit;

namespace Structure_OpeningCreate.Cmd {
    /// <summary>
    /// Revit 启动入口
    /// </summary>
    ///
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdOpeningCreate : IExternalCommand {
        /// <summary>
        /// Revit窗口句柄
        /// </summary>
        public static WindowHandle m_HWndRevit;

        /// <summary>
        /// 预览盒子
        /// </summary>
        private PickedBox m_pickBoxOpening;

        /// <summary>
        /// 当前激活文档
        /// </summary>
        private Document m_doc;

        /// <summary>
        /// 开洞系统导入导出管理类
        /// </summary>
        private DbOpeningImpExpManager m_openingImpExpManager;

        /// <summary>
        /// 质保提资 提资洞口表 xml文件解析出来的数据
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstDataOriginalOpening;

        /// <summary>
        /// 过滤出的 结构 构件 建模洞口
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstModelStructOpening;

        /// <summary>
        /// 过滤出的 结构 构件 不用建模洞口
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstNoModelStructOpening;

        /// <summary>
        /// 过滤出的 建筑 构件 建模洞口
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstModelArchOpening;

        /// <summary>
        /// 过滤出的 建筑 构件 不用建模洞口
        /// </summary>
        private LinkedList<DbOpeningBase> m_lstNoModelArchOpening;

        /// <summary>
        /// 系统提供的全部的参数
        /// </summary>
        private ExternalCommandData m_ECDatas;

        /// <summary>
        /// /Revit 启动入口缺省构造器
        /// </summary>
        public CmdOpeningCreate() {
            // The four lists start empty and only Filter3DModelStructOpening appends to them; the
            // imported list is not created here because the import's out parameter assigns it.
            m_lstModelStructOpening = new LinkedList<DbOpeningBase>();
            m_lstNoModelStructOpening = new LinkedList<DbOpeningBase>();
            m_lstModelArchOpening = new LinkedList<DbOpeningBase>();
            m_lstNoModelArchOpening = new LinkedList<DbOpeningBase>();
        }

        /// <summary>
        /// 开洞
        /// </summary>
        /// <param name="cmdData">系统提供的全部的参数</param>
        /// <param name="messages">返回参数</param>
        /// <param name="elements">返回参数</param>
        /// <returns>开洞完成情况</returns>
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements) {
            //获取Revit外部数据
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
            // The document and command data are kept in fields because later helpers read the
            // document and the selection from them rather than from parameters.
            m_doc = uiDoc.Document;
            m_ECDatas = cmdData;
            // The kit gets a list that includes both transaction names OnFailuresProcessing
            // checks; it and the local handler are attached to the application-wide
            // FailuresProcessing event for the command's run.
            WelviVio.LIB.HideWarningAndErroringKit msgkit = new WelviVio.LIB.HideWarningAndErroringKit(
                new List<string> { "开洞操作失效", "删除重复洞口", "取消洞口修改", "创建部分洞口失败", "无选择边界集，请退出重试" },
                default(WelviVio.LIB.HideWarningAndErroringKit.HideKitEnum));
            cmdData.Application.Application.FailuresProcessing
                += new EventHandler<FailuresProcessingEventArgs>(msgkit.OnFailuresProcessing);
            cmdData.Application.Application.FailuresProcessing += OnFailuresProcessing;
            // The finally block detaches both handlers on every exit path, including the early
            // Cancelled returns inside this try; detaching with a new delegate works because
            // delegates compare equal by target and method.
            try {
                // A document with unsaved changes stops the command before anything is imported,
                // so openings are only created on top of a saved state.
                if (cmdData.Application.ActiveUIDocument.Document.IsModified) {
                    HYMessageBox.Show("当前项目已发生修改还未保存，请保存项目后再开洞。");
                    return Result.Cancelled;
                }
                //按世界坐标系 获取当前项目所有的楼层 由小到大排序
                List<Level> lstLevel = TopologySearch.LoopSearch.Common
                    .GetSortLevels(m_doc, double.MinValue, double.MaxValue);
                // Found levels are stored in a static field of DbOpeningBase shared by every
                // record; a null result leaves whatever an earlier run stored there.
                if (lstLevel != null) {
                    DbOpeningBase.m_lstLevel = lstLevel;
                }
                //获取Revit窗口句柄
                m_HWndRevit ??= new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                //弹出选择 开洞系统 xml数据文件 路径窗口
                SelecteXmlPathForm selecteXmlPathForm = new SelecteXmlPathForm(
                    ESelecteXmlPathForm.OPENING_SYSTEMP_OPERATE_XML_PATH);
                // Cancelling the path dialog ends the command as Cancelled with no model changes.
                if (selecteXmlPathForm.ShowDialog() != DialogResult.OK) {
                    return Result.Cancelled;
                }
                m_openingImpExpManager = new DbOpeningImpExpManager(selecteXmlPathForm.XmlPathName);
                // A failed import also cancels; on success the out list holds every record of the
                // file, and it is this full list that is exported again at the end.
                if (!m_openingImpExpManager.ImportOpeningByXml(out m_lstDataOriginalOpening)) {
                    return Result.Cancelled;
                }
                // The select mode is read from the first imported opening, so the import must
                // yield at least one entry. On an empty list ElementAt throws and the outer catch
                // ends the command as failed, with the error as its message.
                OpeningSelectForm frmOpeningSelect = new(m_lstDataOriginalOpening.ElementAt(0).m_strSelectModel);
                // Any dialog result other than OK skips the whole creation path, and the command
                // still returns Succeeded.
                frmOpeningSelect.ShowDialog();
                if (frmOpeningSelect.DialogResult == DialogResult.OK) {
                    //判断当前视图是否为平面视图
                    if (!(cmdData.Application.ActiveUIDocument.Document.ActiveView is ViewPlan)) {
                        // The plan-view check matters because ProcessSelectOpening reads the
                        // view's GenLevel elevation to bound the openings by height.
                        HYMessageBox.Show("请在平面视图建模~");
                        return Result.Cancelled;
                    }
                    // Whole-project mode keeps every imported record; box and level modes replace
                    // the list with a filtered one.
                    LinkedList<DbOpeningBase> lstSelectOpening = m_lstDataOriginalOpening;
                    if (!frmOpeningSelect.IsSelectProject) {
                        lstSelectOpening
                            = ProcessSelectOpening(m_lstDataOriginalOpening, cmdData, frmOpeningSelect);
                    }
                    //根据洞口类型与工作集过滤出需要创建的洞口
                    Filter3DModelStructOpening(lstSelectOpening);
                    // A false result, whether from failed previews, an abandoned report or failed
                    // creation, maps to Cancelled rather than Failed.
                    if (!Call3DModelingFunc(uiDoc, frmOpeningSelect)) {
                        return Result.Cancelled;
                    }
                }
            } catch (Autodesk.Revit.Exceptions.OperationCanceledException) {
                // Esc during the box pick cancels the command, as the dialogs' cancel does.
                return Result.Cancelled;
            } catch (Exception ex) {
                // Any other exception, such as ElementAt on an empty import, is returned through
                // the message and ends as Failed.
                messages = ex.Message;
                return Result.Failed;
            } finally {
                cmdData.Application.Application.FailuresProcessing
                    -= new EventHandler<FailuresProcessingEventArgs>(msgkit.OnFailuresProcessing);
                cmdData.Application.Application.FailuresProcessing -= OnFailuresProcessing;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 处理框选以及按楼层选择模式 洞口过滤
        /// </summary>
        /// <param name="lstAllOriginalOpening">所有源洞口</param>
        /// <param name="cmdData">自动作数据</param>
        /// <param name="frmOpeningSelect">开洞选择窗口</param>
        /// <returns>框选或按楼层模式过滤出来的指定洞口</returns>
        private LinkedList<DbOpeningBase> ProcessSelectOpening(LinkedList<DbOpeningBase> lstAllOriginalOpening,
            ExternalCommandData cmdData, OpeningSelectForm frmOpeningSelect) {
            // The result holds the same record objects as the source list, so state set on them
            // later is seen through both lists.
            LinkedList<DbOpeningBase> lstSelectOpening = new LinkedList<DbOpeningBase>();

            //获取Revit当前视图的高度信息，回看、超高相关内容需要

            // 获取所有的楼层
            List<double> lstAllElevation = GetAllLevelElevation(cmdData.Application.ActiveUIDocument.Document);
            //获取当前视图的标高索引位置,视图范围相关
            int curLevelIndex = lstAllElevation.IndexOf(cmdData.Application.ActiveUIDocument.Document.ActiveView.GenLevel.Elevation);
            // The height band runs from the view level's elevation up to the next entry in the
            // sorted list. Example with elevations 0, 10, 20: a view on 10 gives index 1 and an
            // upper bound of 20; a view on the top level 20 has no next entry, so the bound
            // becomes 20 + 13 = 33 in document units.
            double curLevelElev = 0;
            if (curLevelIndex < lstAllElevation.Count - 1) {
                curLevelElev = lstAllElevation[curLevelIndex + 1];
            }
            else {
                curLevelElev = lstAllElevation[curLevelIndex] + 13;//顶楼
            }
            //判断当前选中的模式
            if (frmOpeningSelect.IsSelectBox) {
                //从界面中获取需要选择的几个参数 
                if (m_pickBoxOpening == null) {
                    // The box is picked only while the field is null, so one pick is reused within
                    // a command instance; pressing Esc here throws OperationCanceledException,
                    // which Execute turns into Cancelled.
                    m_pickBoxOpening = cmdData.Application.ActiveUIDocument.Selection
                        .PickBox(PickBoxStyle.Crossing, "请框选要预览的洞口范围");
                }

                // The picked corners are not assumed to be ordered, so they are normalised first
                // to give min and max bounds.
                CorrectBoxRange(out double xMax, out double yMax, out double xMin, out double yMin);

                // An opening is kept only when its stored position lies strictly inside the box in
                // X and Y and strictly between the current level and the upper bound; a position
                // exactly on an edge or at the level elevation is dropped.
                foreach (DbOpeningBase dbOpening in lstAllOriginalOpening) {
                    //直接判断洞口的中心点是否在指定范围，如果在添加该洞口
                    if (xMin < dbOpening.m_profile.m_position.X && dbOpening.m_profile.m_position.X < xMax
                        && yMin < dbOpening.m_profile.m_position.Y && dbOpening.m_profile.m_position.Y < yMax
                        && lstAllElevation[curLevelIndex] < dbOpening.m_profile.m_position.Z
                        && dbOpening.m_profile.m_position.Z < curLevelElev) {
                        lstSelectOpening.AddLast(dbOpening);
                    }
                }
            }
            else if (frmOpeningSelect.IsSelectLevel) {
                //按楼层模式处理从当前视图获取边界集
                var viewCropB = cmdData.Application.ActiveUIDocument.Document.ActiveView.CropBox;
                // Level mode uses bounds of ±1e6 instead of the view's real crop extents, so in
                // practice only the elevation band decides which openings are kept.
                const double farBound = 1e6;
                double xMax = farBound;
                double yMax = farBound;
                double xMin = -farBound;
                double yMin = -farBound;
                // Min and Max are overwritten on the crop box object read from the view, and the
                // loop below compares against these values.
                viewCropB.Max = new XYZ(xMax, yMax, 0);
                viewCropB.Min = new XYZ(xMin, yMin, 0);
                foreach (DbOpeningBase dbOpening in lstAllOriginalOpening) {
                    //直接判断洞口的中心点是否在指定范围，如果在添加该洞口
                    if (viewCropB.Min.X < dbOpening.m_profile.m_position.X && dbOpening.m_profile.m_position.X < viewCropB.Max.X
                        && viewCropB.Min.Y < dbOpening.m_profile.m_position.Y && dbOpening.m_profile.m_position.Y < viewCropB.Max.Y
                        && lstAllElevation[curLevelIndex] < dbOpening.m_profile.m_position.Z
                        && dbOpening.m_profile.m_position.Z < curLevelElev) {
                        lstSelectOpening.AddLast(dbOpening);
                    }
                }
            }
            //过滤完数据后，返回过滤结果
            return lstSelectOpening;
        }

        /// <summary>
        /// 矫正选择框的xyz值为最大值和最小值
        /// </summary>
        /// <param name="outxMax">最大X</param>
        /// <param name="outyMax">最大Y</param>
        /// <param name="outxMin">最小X</param>
        /// <param name="outyMin">最小Y</param>
        private void CorrectBoxRange(out double outxMax, out double outyMax,
            out double outxMin, out double outyMin) {
            // Each axis is handled separately, and when Max is not larger the two values are
            // swapped, e.g. Max.X = 2 and Min.X = 8 give outxMin = 2 and outxMax = 8; equal values
            // take the swap branch and give the same numbers.
            if (m_pickBoxOpening.Max.X > m_pickBoxOpening.Min.X) {
                outxMax = m_pickBoxOpening.Max.X;
                outxMin = m_pickBoxOpening.Min.X;
            }
            else {
                outxMin = m_pickBoxOpening.Max.X;
                outxMax = m_pickBoxOpening.Min.X;
            }
            if (m_pickBoxOpening.Max.Y > m_pickBoxOpening.Min.Y) {
                outyMax = m_pickBoxOpening.Max.Y;
                outyMin = m_pickBoxOpening.Min.Y;
            }
            else {
                outyMin = m_pickBoxOpening.Max.Y;
                outyMax = m_pickBoxOpening.Min.Y;
            }
        }

        /// <summary>
        /// 获取所有楼层高度值，并排序
        /// </summary>
        /// <param name="curDoc">当前项目文档</param>
        /// <returns>所有楼层高度值</returns>
        private List<double> GetAllLevelElevation(Document curDoc) {
            // Every non-type level contributes its elevation, duplicates included, and the list is
            // sorted ascending so ProcessSelectOpening can take the next entry as the level above.
            List<double> lstAllElevation = new List<double>();
            FilteredElementCollector collector = new FilteredElementCollector(curDoc);
            collector.OfCategory(BuiltInCategory.OST_Levels).WhereElementIsNotElementType();
            foreach (Element element in collector) {
                if (element is Level level) {
                    lstAllElevation.Add(level.Elevation);
                }
            }
            lstAllElevation.Sort();
            return lstAllElevation;
        }

        /// <summary>
        /// 失败处理事件
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e">事件修改参数</param>
        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e) {
            // While attached, the handler sees failures from every transaction in the application;
            // it acts only on the two transaction names checked below and lets all others
            // continue.
            FailuresAccessor failuresAccessor = e.GetFailuresAccessor();

            string transName = failuresAccessor.GetTransactionName();

            IList<FailureMessageAccessor> fmas = failuresAccessor.GetFailureMessages();

            // With no failure messages there is nothing to handle, so processing continues
            // normally.
            if (fmas.Count == 0) {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            // For this transaction, errors are resolved, warnings deleted and the transaction is
            // rolled back, so a failure discards its changes instead of raising a dialog; messages
            // of other severities are left untouched.
            if (transName.Equals("开洞操作失效")) {
                foreach (FailureMessageAccessor fma in fmas) {
                    if (fma.GetSeverity() == FailureSeverity.Error) {
                        failuresAccessor.ResolveFailure(fma);
                    }
                    else if (fma.GetSeverity() == FailureSeverity.Warning) {
                        failuresAccessor.DeleteWarning(fma);
                    }
                }
                e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
            }
            else if (transName.Equals("删除重复洞口")) {
                // This name is the one given to the enlargement transaction in Create3DModel, and
                // it is handled the same way as the branch above.
                foreach (FailureMessageAccessor fma in fmas) {
                    if (fma.GetSeverity() == FailureSeverity.Error) {
                        failuresAccessor.ResolveFailure(fma);
                    }
                    else if (fma.GetSeverity() == FailureSeverity.Warning) {
                        failuresAccessor.DeleteWarning(fma);
                    }
                }
                e.SetProcessingResult(FailureProcessingResult.ProceedWithRollBack);
            }
            else {
                // Transactions with any other name, including those of other commands, pass
                // through unchanged.
                e.SetProcessingResult(FailureProcessingResult.Continue);
            }
        }

        /// <summary>
        /// 创建开洞模型
        /// </summary>
        /// <param name="linklistStructOpening">开洞数据集</param>
        /// <returns>是否成功</returns>
        private bool Create3DModel(LinkedList<DbOpeningBase> linklistStructOpening) {
            // Collects the created instances that get the tiny size enlargement; native openings
            // are left out of it.
            LinkedList<Element> lstMultiFitModel = new LinkedList<Element>();
            // The progress maximum is the record count, and RefreshProgressBar is called once per
            // processed record.
            ProgressBarForm progressBarForm =
                new ProgressBarForm(linklistStructOpening.Count, ProgressBarStyle.Blocks, true) {
                    Text = "创建洞口实例中...", ShowInTaskbar = false
                };

            progressBarForm.Show(m_HWndRevit);
            // All instances are created against the active view, which Execute has already
            // required to be a plan view.
            ViewScene viewScene = new ViewScene { m_viewOpening2D = m_doc.ActiveView };
            //创建开洞模型并装入洞口点集合
            using (TransactionGroup transGroupCreateOpening = new TransactionGroup(m_doc)) {
                // The creation steps share one group so that a failure or a user stop can roll
                // back every opening created so far, and on success Assimilate merges them into
                // one undo step.
                transGroupCreateOpening.Start("生成开洞模型");
                try {
                    // One timestamp string is taken for the whole batch, so every record created
                    // in this run gets the same creation date.
                    string strCreateDate = DateTime.Now.ToString();
                    foreach (DbOpeningBase dbOpeningData in linklistStructOpening) {
                        dbOpeningData.SetCreateOpeningDate(strCreateDate);

                        // The second out element of the creation call is discarded.
                        if (dbOpeningData.CreateOpeningFamilyInstance(viewScene, out Element newFamilyInst, out Element _)) {
                            // Only a still-valid instance marks the record as AlreadyOperating and
                            // copies its UniqueId, and later filtering skips such records.
                            if (newFamilyInst.IsValidObject) {
                                dbOpeningData.m_eOpeningState = EOpeningState.AlreadyOperating;
                                dbOpeningData.m_strGuid = newFamilyInst.UniqueId;
                                dbOpeningData.AddSharedParameters(newFamilyInst);
                                if (dbOpeningData is not DbNativeOpening) {
                                    lstMultiFitModel.AddLast(newFamilyInst);
                                }
                            }
                        }
                        else {
                            // On the first failed record the whole group is rolled back, which
                            // also undoes openings created earlier in the loop, and the failure is
                            // logged with the unique ids of the cut and host elements.
                            string strExceptionMessage =
                                "处理洞口失败：被开洞构件Uniqueid:" + dbOpeningData.m_strCutUniqueId;
                            string strExceptionModelMessage =
                                "主体构件Uniqueid:" + dbOpeningData.m_strHostUniqueId;
                            transGroupCreateOpening.RollBack();
                            progressBarForm.Dispose();
                            //添加错误日志
                            //查找链接文件
                            var docs = CommonInterface.GetLinkDocs(m_doc).Distinct().ToList();
                            // The host document is appended after the linked documents, so a match
                            // in a link wins over one in the host document; each id keeps the
                            // first element found.
                            docs.Add(m_doc);
                            Element e1 = null;
                            Element e2 = null;
                            foreach (var doc in docs) {
                                if (e1 == null) {
                                    e1 = doc.GetElement(dbOpeningData.m_strCutUniqueId);
                                }
                                if (e2 == null) {
                                    e2 = doc.GetElement(dbOpeningData.m_strHostUniqueId);
                                }
                            }
                            string str = strExceptionMessage + "\t\t\t\t\t\t\t\t\t" + strExceptionModelMessage;
                            // If either element was not found, reading its Id throws and the catch
                            // falls back to the message without element ids.
                            try {
                                str += $"\t\t\t\t被开洞构件ID:{e1.Id}\t\t\t\t主体构件ID:{e2.Id}";
                            }
                            catch (Exception) {
                                str = strExceptionMessage + "\t\t\t\t\t\t\t\t\t" + strExceptionModelMessage;
                            }
                            ExceptionLog.WriteLog(str, false);
                            ExceptionLog.CloseLogFile();
                            return false;
                        }
                        // After each record the bar advances; if the user asked to stop,
                        // everything created so far is rolled back and the method returns false.
                        progressBarForm.RefreshProgressBar();
                        if (progressBarForm.m_stopTag) {
                            transGroupCreateOpening.RollBack();
                            progressBarForm.Dispose();
                            ExceptionLog.CloseLogFile();
                            return false;
                        }
                    }
                }
                catch {
                    // An exception in the creation loop is handled like a failed record but writes
                    // no log entry.
                    transGroupCreateOpening.RollBack();
                    progressBarForm.Dispose();
                    ExceptionLog.CloseLogFile();
                    return false;
                }
                // This name matches a branch of OnFailuresProcessing, so failures raised while it
                // commits roll this transaction back.
                Transaction transMultiFit = new Transaction(m_doc, "删除重复洞口");
                //对洞口进行重绘比构件大0.001mm处理
                try {
                    transMultiFit.Start();
                    foreach (Element element in lstMultiFitModel) {
                        // Entries that are null or no longer valid are skipped.
                        if (element == null || !element.IsValidObject) continue;
                        //把洞口模型比源构件扩大 0.001mm
                        Parameter parameter = element.GetParameter("洞口宽度");
                        // Each instance gets the first of its width, diameter or height parameters
                        // grown by 1/304.8 × 0.001; Revit lengths are in feet and one foot is
                        // 304.8 mm, so this adds 0.001 mm, about 3.28e-6 ft; an instance with none
                        // of the three is left as is.
                        if (parameter != null) {
                            parameter.Set(parameter.AsDouble() + (1 / 304.8 * 0.001));
                        }
                        else {
                            parameter = element.GetParameter("洞口直径");
                            if (parameter != null) {
                                parameter.Set(parameter.AsDouble() + (1 / 304.8 * 0.001));
                            }
                            else {
                                parameter = element.GetParameter("高度");
                                if (parameter != null) {
                                    parameter.Set(parameter.AsDouble() + (1 / 304.8 * 0.001));
                                }
                            }
                        }
                    }
                    transMultiFit.Commit();
                }
                catch {
                    // A failed enlargement rolls back only this transaction and returns false
                    // without calling Assimilate.
                    transMultiFit.RollBack();
                    progressBarForm.Dispose();
                    ExceptionLog.CloseLogFile();
                    return false;
                }
                // Assimilate merges the creation transactions and the enlargement into one undo
                // item under the group's name.
                transGroupCreateOpening.Assimilate();
            }
            // The log file is closed on this path as on every earlier return of the method.
            progressBarForm.Dispose();
            ExceptionLog.CloseLogFile();
            return true;
        }

        /// <summary>
        /// 调用开洞函数
        /// </summary>
        /// <param name="uiDoc">句柄</param>
        /// <param name="frmOpeningSelect">选中窗口</param>
        /// <returns>是否开洞结果</returns>
        private bool Call3DModelingFunc(UIDocument uiDoc, OpeningSelectForm frmOpeningSelect) {
            //预先过滤出过滤后的结果
            using (TransactionGroup transGroupCreateOpening = new TransactionGroup(m_doc)) {
                // The preview elements live inside this group, which is never committed; each path
                // out of the pick loop rolls it back, so previews exist only while the report is
                // open.
                transGroupCreateOpening.Start("创建开洞相关信息");
                try {
                    // A false result and an exception from the preview step are treated alike: the
                    // previews are rolled back and the user is told.
                    if (!CreatePreviewOpening()) {
                        transGroupCreateOpening.RollBack();
                        HYMessageBox.Show("创建洞口预览信息失败!");
                        return false;
                    }
                }
                catch {
                    transGroupCreateOpening.RollBack();
                    HYMessageBox.Show("创建洞口预览信息失败!");
                    return false;
                }
                try {
                    //轮询获取工程开洞方式信息
                    string strSpecialty = string.Empty;//专业
                    // The specialty passed to the report form comes from the first imported record
                    // and stays empty when the import is empty.
                    if (m_lstDataOriginalOpening.Count > 0) {
                        strSpecialty = m_lstDataOriginalOpening.ElementAt(0).m_strSpecialty;
                    }
                    //显示开洞报表窗口
                    OpeningCreateReportForm frmOpeningCreateReport = new OpeningCreateReportForm(uiDoc, m_HWndRevit, strSpecialty);
                    // The form gets all four filtered lists and is shown modeless over the Revit
                    // window, so the user can use it while the pick below runs.
                    frmOpeningCreateReport.TranslateOpeningDataToForm(m_lstModelStructOpening
                        , m_lstNoModelStructOpening, m_lstModelArchOpening, m_lstNoModelArchOpening);
                    frmOpeningCreateReport.SetOpeningData2DataGridView();
                    frmOpeningCreateReport.Show(m_HWndRevit);
                    //持续性选择，如果取消选择，则退出选择
                    Selection selection = m_ECDatas.Application.ActiveUIDocument.Selection;
                    // Each pass clears the selection, refreshes the view and starts a rectangle
                    // pick; a completed pick just restarts the loop and its elements are not used.
                    // Ending the pick, for example with Esc, throws and moves control into the
                    // catch, which is the only way out of the loop.
                    while (true) {
                        try {
                            List<Element> lstEle = new List<Element>();
                            RevitVersionFuncs.SetSelection(uiDoc.Selection, lstEle);
                            uiDoc.RefreshActiveView();
                            selection.PickElementsByRectangle("");
                        }
                        catch (Exception) {
                            //关闭窗口
                            if (!frmOpeningCreateReport.m_bFormClose) {
                                // The form is closed here unless it reports that it has already
                                // closed.
                                frmOpeningCreateReport.Close();
                            }
                            // The form's flag decides between creating and abandoning; both
                            // branches roll back the preview group first, so previews never remain
                            // in the model.
                            if (frmOpeningCreateReport.m_bIsCreateOpening) {
                                // Rolling back before Create3DModel removes the preview elements,
                                // and Create3DModel then opens its own transaction group.
                                transGroupCreateOpening.RollBack();
                                //获取需要创建开洞的数据信息并创建开洞
                                LinkedList<DbOpeningBase> lstNeedOpening = frmOpeningCreateReport.GetNeedCrate3DOpeningData();
                                // On success the manager's operator state is set and the whole
                                // imported list, not only the created subset, is written back to
                                // XML with the select mode.
                                if (Create3DModel(lstNeedOpening)) {
                                    m_openingImpExpManager.SetOpenOperatorState(true);
                                    // The select mode defaults to box selection and is overridden
                                    // for level and whole-project mode.
                                    ESelectModel eModel = ESelectModel.SELECTION_BOX;
                                    //保存为xml
                                    if (frmOpeningSelect.IsSelectLevel) {
                                        eModel = ESelectModel.LEVEL;
                                    }
                                    else if (frmOpeningSelect.IsSelectProject) {
                                        eModel = ESelectModel.WHOLE_PROJECT;
                                    }
                                    m_openingImpExpManager.ExportOpening2Xml(m_lstDataOriginalOpening, eModel);
                                    HYMessageBox.Show("开洞完成~");
                                }
                                else {
                                    // Create3DModel has already undone its own changes on failure,
                                    // so only the message remains to be shown here.
                                    HYMessageBox.Show("开洞报表信息出错，请重新进行处理~");
                                    return false;
                                }
                            }
                            else {
                                transGroupCreateOpening.RollBack();
                                return false;
                            }
                            // The break leaves the loop after a successful creation, so the method
                            // returns true.
                            break;
                        }
                    }
                    return true;
                }
                catch (Exception ex) {
                    // Exceptions not caught inside the pick loop, such as from building the report
                    // form, are shown to the user and the method returns false.
                    HYMessageBox.Show(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// 创建预览需要的图元
        /// </summary>
        /// <returns>是否成功</returns>
        private bool CreatePreviewOpening() {
            #region 1.自定义洞口线形并设置参数
            // Two line styles are obtained by name, one green and one red, both with weight 5; a
            // null style ends the preview step with false.
            GraphicsStyle gsNewStruct = CommonInterface.GetLineStyle(m_doc, "开洞轮廓", new Color(0, 255, 0), 5);

            if (gsNewStruct == null) {
                return false;
            }
            GraphicsStyle gsNewArch = CommonInterface.GetLineStyle(m_doc, "开洞轮廓1", new Color(255, 0, 0), 5);
            if (gsNewArch == null) {
                return false;
            }
            #endregion

            //构件创建在缺省的矩形豫族中使用
            PreViewScene previewSceneRectangle = new PreViewScene(m_doc, gsNewStruct.Id
                , 100 / 304.8);

            // Both preview scenes get the same length 100 / 304.8, which is 100 mm in feet, and
            // differ only in line style.
            PreViewScene previewSceneRectangleArch = new PreViewScene(m_doc, gsNewArch.Id
                , 100 / 304.8);

            if (gsNewStruct == null || previewSceneRectangleArch == null) {
                return false;
            }

            //创建全部预览图元
            ProgressBarForm progressBarForm =
               new ProgressBarForm(
                     m_lstNoModelStructOpening.Count + m_lstModelStructOpening.Count + m_lstNoModelArchOpening.Count + m_lstModelArchOpening.Count
                    , ProgressBarStyle.Blocks, true) { Text = "创建预览洞口实例中...", ShowInTaskbar = false };
            // One progress bar covers all four lists, its maximum being their total count, and
            // each list advances it in turn.
            progressBarForm.Show(m_HWndRevit);

            // Both struct lists are drawn with the red-styled scene and both arch lists with the
            // green-styled one; the first list that fails or is stopped ends the method with
            // false, and previews already made stay for the caller's rollback.
            if (!Create2DAllPreviewOpening(m_lstModelStructOpening, progressBarForm, previewSceneRectangleArch)) {
                progressBarForm.Dispose();
                return false;
            }

            if (!Create2DAllPreviewOpening(m_lstNoModelStructOpening, progressBarForm, previewSceneRectangleArch)) {
                progressBarForm.Dispose();
                return false;
            }

            if (!Create2DAllPreviewOpening(m_lstModelArchOpening, progressBarForm, previewSceneRectangle)) {
                progressBarForm.Dispose();
                return false;
            }

            if (!Create2DAllPreviewOpening(m_lstNoModelArchOpening, progressBarForm, previewSceneRectangle)) {
                progressBarForm.Dispose();
                return false;
            }
            progressBarForm.Dispose();
            return true;
        }

        /// <summary>
        /// 创建结构洞口预览
        /// </summary>
        /// <param name="lstOpening">结构洞口链表</param>
        /// <param name="progressBarForm">进度条窗口</param>
        /// <param name="previewSceneRectangle">预览数据测试定义</param>
        /// <returns>是否成功</returns>
        private static bool Create2DAllPreviewOpening(LinkedList<DbOpeningBase> lstOpening,
            ProgressBarForm progressBarForm, PreViewScene previewSceneRectangle) {
            // The bar advances after each record whether or not a preview element came back; a
            // stop request ends the method with false.
            try {
                foreach (DbOpeningBase dbOpeningData in lstOpening) {
                    dbOpeningData.CreateOpeningPreviewInstance(out Element newFamilyInst, previewSceneRectangle);
                    if (newFamilyInst != null) {
                        // The preview element's id is stored on the record only when one was
                        // created.
                        dbOpeningData.m_idModelGroup = newFamilyInst.Id;
                    }
                    progressBarForm.RefreshProgressBar();
                    if (progressBarForm.m_stopTag) {
                        return false;
                    }
                }
            }
            catch (Exception ex) {
                // The exception is shown here and reported as false, so the caller only disposes
                // the progress bar.
                HYMessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据洞口类型与工作集过滤出需要创建的洞口
        /// </summary>
        /// <param name="lstSelectOpening">框选或按楼层模式过滤出来的洞口</param>
        private void Filter3DModelStructOpening(LinkedList<DbOpeningBase> lstSelectOpening) {
            // The active workset decides the split: if one is returned, a record goes to the arch
            // lists only when its host is in this document and on that workset; if none is
            // returned, presence in this document alone decides.
            WorksetTable wsTable = m_doc.GetWorksetTable();
            WorksetId idWorkset = wsTable.GetActiveWorksetId();
            Workset workset = wsTable.GetWorkset(idWorkset);
            if (workset == null) {
                foreach (DbOpeningBase dbOpeningData in lstSelectOpening) {
                    //切割物体，是否存在本项目
                    Element e1 = m_doc.GetElement(dbOpeningData.m_strHostUniqueId);
                    // Records created in an earlier run are skipped, so they get neither a preview
                    // nor a second instance.
                    if (dbOpeningData.m_eOpeningState == EOpeningState.AlreadyOperating) continue;
                    if (e1 != null) {
                        // Within each group, records whose host type is StructPanel go to the
                        // NoModel list and all others to the Model list.
                        if (dbOpeningData.m_eHostObject == EHostObject.StructPanel) {
                            m_lstNoModelArchOpening.AddLast(dbOpeningData);//建筑开洞
                        }
                        else {
                            m_lstModelArchOpening.AddLast(dbOpeningData);//建筑开洞
                        }
                    }
                    else {
                        //开墙洞开工作洞开这个
                        if (dbOpeningData.m_eHostObject == EHostObject.StructPanel) {
                            m_lstNoModelStructOpening.AddLast(dbOpeningData);//结构开洞
                        }
                        else {
                            m_lstModelStructOpening.AddLast(dbOpeningData);//结构开洞
                        }
                    }
                }
            }
            else {
                // A non-editable active workset stops the sorting before any record is added, so
                // all four lists stay empty for the preview and report steps.
                if (!workset.IsEditable) {
                    HYMessageBox.Show("当前工作集为非编辑状态，请设置为编辑状态");
                    return;
                }
                foreach (DbOpeningBase dbOpeningData in lstSelectOpening) {
                    //切割物件，是否存在本项目
                    Element e1 = m_doc.GetElement(dbOpeningData.m_strHostUniqueId);
                    if (dbOpeningData.m_eOpeningState == EOpeningState.AlreadyOperating) continue;
                    // Hosts on another workset, or not found in this document, sort the record
                    // into the struct lists.
                    if (e1 != null && e1.WorksetId == idWorkset) {
                        if (dbOpeningData.m_eHostObject == EHostObject.StructPanel) {
                            m_lstNoModelArchOpening.AddLast(dbOpeningData);//建筑开洞
                        }
                        else {
                            m_lstModelArchOpening.AddLast(dbOpeningData);//建筑开洞
                        }
                    }
                    else {
                        //开墙洞开工作洞开这个
                        if (dbOpeningData.m_eHostObject == EHostObject.StructPanel) {
                            m_lstNoModelStructOpening.AddLast(dbOpeningData);//结构开洞
                        }
                        else {
                            m_lstModelStructOpening.AddLast(dbOpeningData);//结构开洞
                        }
                    }
                }
            }
        }
    }
}
