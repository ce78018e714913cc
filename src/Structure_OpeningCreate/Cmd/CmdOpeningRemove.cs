/*
 * Revit external command that finds openings carrying opening schema data on the active workset
 * and opens a removal dialog for them. Execute sets m_Document, which must happen before
 * GetDocOpenings runs because the workset lookup and both collectors read it. GetDocOpenings scans
 * generic-model instances and then Opening elements, and FilterOpenings merges them into one
 * shared OpeningData list. That list and the Revit main-window handle are then passed to the modal
 * OpeningRemoveForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using HYCodeBase.WinForm;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCreate.ConfigForm;

// ReSharper disable once CheckNamespace
namespace Structure_OpeningCreate.Cmd
{
    /// <summary>
    /// With manual transaction mode the command opens no transaction itself, so any model change
    /// must be wrapped by the code it calls.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdOpeningRemove : IExternalCommand
    {
        private WorksetId m_ActiveWorksetId;
        private Document m_Document;
        private TransactionGroup m_TransactionGroup;

        private List<OpeningData> m_OpeningDatas;

        /// <summary>
        /// Static, so the handle is created on the first run and reused by later runs of the
        /// command.
        /// </summary>
        public static WindowHandle m_HWndRevit = null;


        ///获取活动工作集编号
        private void GetActiveWorkSetId()
        {
            WorksetTable workSetTable = m_Document.GetWorksetTable();
            m_ActiveWorksetId = workSetTable.GetActiveWorksetId();
        }

        /// <summary>
        /// Returns an empty list when nothing qualifies; Execute treats that as a reason to cancel.
        /// </summary>
        private List<OpeningData> GetDocOpenings()
        {
            GetActiveWorkSetId();

            List<OpeningData> datas = new List<OpeningData>();
            // Any exception is passed on to Execute, which reports it, rather than returning the
            // entries gathered before it.
            FilteredElementCollector collector = new FilteredElementCollector(m_Document);
            ElementFilter structCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_GenericModel);
            collector.WherePasses(structCategoryFilter).WhereElementIsNotElementType();
            FilterOpenings(collector, ref datas);

            // The second pass gathers Opening elements into the same list, so they can join
            // entries built from generic models.
            FilteredElementCollector collector1 = new FilteredElementCollector(m_Document);
            ElementClassFilter classFilter = new ElementClassFilter(typeof(Opening), false);
            collector1.WherePasses(classFilter).WhereElementIsNotElementType();

            FilterOpenings(collector1, ref datas);

            return datas;
        }

        private void FilterOpenings(FilteredElementCollector collector, ref List<OpeningData> datas)
        {
            foreach (Element e in collector)
            {
                // Elements on any workset other than the active one are skipped.
                if (e.WorksetId != m_ActiveWorksetId) continue;
                if (!OpeningXData.IsIncludeSchema(e)) continue;
                bool isIncluded = false;

                // Linear search where the first entry whose Equals matches the element wins, and
                // the element is added to that entry's 3D list.
                foreach (OpeningData data in datas)
                {
                    if (data.Equals(e))
                    {
                        data.m_ListOpening3D.Add(e);
                        isIncluded = true;
                        break;
                    }
                }

                if (!isIncluded)
                {
                    OpeningData data = new OpeningData();
                    data.OpeningDataIni(e);
                    datas.Add(data);
                }
            }
        }

        //外部命令
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            UIDocument ui_Document = cmdData.Application.ActiveUIDocument;

            m_Document = ui_Document.Document;

            try
            {
                // The command cancels when the document has unsaved changes, and nothing is
                // collected.
                if (cmdData.Application.ActiveUIDocument.Document.IsModified)
                {
                    HYMessageBox.Show("当前模型已经被修改，请先载入!");
                    return Result.Cancelled;
                }
                
                if (m_HWndRevit == null)
                {
                    m_HWndRevit = new
                        WindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                }

                m_OpeningDatas = GetDocOpenings();

                if (m_OpeningDatas.Count == 0)
                {
                    HYMessageBox.Show("当前文档里没有任何机电提资信息!");
                    return Result.Cancelled;
                }

                OpeningRemoveForm form = new OpeningRemoveForm(m_Document, m_HWndRevit, m_OpeningDatas);
                // The dialog's result is ignored, so a run that reaches here returns Succeeded.
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                // The exception text goes into the message string that Revit shows for a failed
                // command.
                messages = ex.Message;
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
