/*
 * Runs CmdOpeningCreate end to end on the sample model. Each test writes an opening list file with
 * Models.List, scripts the command's forms, picks and messages with Script, and runs it through
 * Host.Execute. It then checks the returned Result, the openings in the model, the report's grids
 * and what the command wrote back into the list file. ChooseList enters the list path in
 * SelecteXmlPathForm, so every scripted run that gets past the command's early checks starts
 * there. Report, Rows and Numbers read the report's grids while it is open and then cancel it, so
 * those runs end Cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCommon.Public;
using Structure_OpeningCreate.Cmd;
using Structure_OpeningCreate.ConfigForm;
using Xunit;

namespace OpeningCreate.Tests
{
    public class CmdOpeningCreateTests
    {
        private static Script ChooseList(string path) =>
            new Script().On<SelecteXmlPathForm>(f =>
            {
                Script.Control<TextBox>(f, "tbXmlPath").Text = path;
                Script.Click(f, "btnOK");
            });

        /// <summary>
        /// Any instance with the opening schema counts as an opening, so previews or openings made
        /// twice would also show up in these counts.
        /// </summary>
        private static Element[] Openings(Document doc) =>
            new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(OpeningXData.IsIncludeSchema).ToArray();

        [Fact]
        public void CreatesTheListedOpeningsInTheirHostsAndWritesTheListBack()
        {
            Document doc = Models.Sample();
            var walls = Models.Walls(doc);
            // Z 1500 and 1200 mm lie between level 1 (0) and level 2 (3000 mm); the third entry's
            // Z of 4500 lies above that band, so only the first two are made.
            string path = Models.List("SELECTION_BOX",
                Models.Opening("Wall", walls[0].UniqueId, 3000, 0, 1500, "400X300"),
                Models.Opening("Wall", walls[1].UniqueId, 10000, 3000, 1200, "300"),
                Models.Opening("Wall", walls[1].UniqueId, 10000, 3000, 4500, "300X300"));
            // The box is given in feet: -5..40 by -5..15 spans -1524..12192 mm by -1524..4572 mm,
            // so both wall points, (3000, 0) and (10000, 3000), fall inside it.
            Script script = ChooseList(path)
                .On<OpeningSelectForm>(f => Script.Click(f, "btnOK"))
                .Rectangle(-5, -5, 40, 15)
                .On<OpeningCreateReportForm>(f => Script.Click(f, "btnSelect"))
                .Message("开洞完成~");

            Assert.Equal(Result.Succeeded, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), script));

            Element[] openings = Openings(doc);
            Assert.Equal(2, openings.Length);
            OpeningXData data = new OpeningXData();
            // openings[0] is taken to be the first list entry. The command also stores the
            // opening's own UniqueId as its Guid, which the next assert checks.
            Assert.True(data.ReadOpeningXData(openings[0]));
            Assert.Equal(("给排水-1", "给排水", "张工", walls[0].UniqueId, "400X300"),
                (data.m_strOpeningName, data.m_strSpeciality, data.m_strDesignUser, data.m_strHostUniqueId, data.m_strOpeningSize));
            Assert.Equal(openings[0].UniqueId, data.m_strGuid);
            Assert.Equal(walls[0].Id, ((FamilyInstance)openings[0]).Host.Id);
            Assert.Equal("给排水-1", openings[0].LookupParameter("洞口编号").AsString());
            // enlarged by 0.001 mm over the listed width
            Assert.Equal(400.001, openings[0].LookupParameter("洞口宽度").AsDouble() * 304.8, 6);

            XElement list = XDocument.Load(path).Root;
            Assert.Equal("SELECTION_BOX", (string)list.Attribute("SelectModel"));
            // The two entries that were made are marked AlreadyOperating and the one outside the
            // band is marked NoOperating, in the file's own order.
            Assert.Equal(new[] { "AlreadyOperating", "AlreadyOperating", "NoOperating" }, list.Elements("Opening").Select(e => (string)e.Attribute("State")));
            // The Guids written back are the new openings' UniqueIds in list order, then an empty
            // one for the entry that was not made. This relies on the collector returning the
            // openings in creation order.
            Assert.Equal(openings.Select(o => o.UniqueId).Append(""), list.Elements("Opening").Select(e => (string)e.Attribute("Guid")));
            // the entry above the box's level band stays in the file as it was
            XElement outside = list.Elements("Opening").Last();
            Assert.Equal(("4500", "300", ""), ((string)outside.Attribute("Z"), (string)outside.Attribute("Width"), (string)outside.Attribute("OpeningName")));

            // run again on the written-back list over the whole project: only the entry left over is offered, numbered
            // after the openings named by the bare specialty (none), and nothing is made twice
            doc.Save();
            List<string> numbers = null;
            Script again = ChooseList(path)
                .On<OpeningSelectForm>(f =>
                {
                    // Whole-project mode needs no pick, so this script holds no Rectangle.
                    Script.Control<RadioButton>(f, "rbSelectProject").Checked = true;
                    Script.Click(f, "btnOK");
                })
                .On<OpeningCreateReportForm>(f =>
                {
                    numbers = Numbers(f, "dgOpeningData");
                    // On the second tab nothing is ticked here, so btnSelect brings up the
                    // at-least-one message and the report stays open for btnCancel.
                    Script.Control<TabControl>(f, "tabControlConfigOpening").SelectedIndex = 1;
                    Script.Click(f, "btnSelect");
                })
                .Message("至少选择一个开洞!")
                .On<OpeningCreateReportForm>(f => Script.Click(f, "btnCancel"));
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), again));
            Assert.Equal(new[] { "给排水1" }, numbers);
            Assert.Equal(2, Openings(doc).Length);
        }

        /// <summary>The report's rows: (specialty number, tick, read-only) of both tabs, read while the report is open.</summary>
        private static Script Report(Script script, Action<OpeningCreateReportForm> read) =>
            script.On<OpeningCreateReportForm>(f =>
            {
                read(f);
                Script.Click(f, "btnCancel");
            });

        /// <summary>
        /// Cell 9 holds the size text, cell 0 the tick as a bool, and that cell's ReadOnly flag
        /// tells whether the row is locked.
        /// </summary>
        private static List<(string size, bool tick, bool locked)> Rows(Form report, string grid) =>
            Script.Control<DataGridView>(report, grid).Rows.Cast<DataGridViewRow>()
                .Select(r => ((string)r.Cells[9].Value, (bool)r.Cells[0].Value, r.Cells[0].ReadOnly)).ToList();

        /// <summary>
        /// Cell 2 holds the specialty number shown for each row.
        /// </summary>
        private static List<string> Numbers(Form report, string grid) =>
            Script.Control<DataGridView>(report, grid).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value).ToList();

        [Fact]
        public void ReportSortsByHostWorksetAndHostTypeAndLocksNarrowWallOpenings()
        {
            Document doc = Models.Sample();
            IList<WorksetId> worksets = doc.MakeWorkshared("结构", "建筑");
            WorksetTable table = doc.GetWorksetTable();
            // While workset 建筑 is active, the new wall lands on it rather than on 结构, where the
            // sample's own elements sit.
            table.SetActiveWorksetId(worksets[1]);
            Wall other;
            using (Transaction tran = new Transaction(doc, "墙"))
            {
                tran.Start();
                // The wall runs along y = 5 ft, which is 1524 mm, and matches the Y of the 500X300
                // entry below.
                other = Wall.Create(doc, Line.CreateBound(new XYZ(5, 5, 0), new XYZ(15, 5, 0)), Models.Walls(doc)[0].LevelId, false);
                tran.Commit();
            }
            table.SetActiveWorksetId(worksets[0]);
            doc.Save();
            string floor = Models.Floor(doc).UniqueId;
            // Z 2925 is 3000 − 75, halfway through the 150 mm floor hung from level 2. The host id
            // "missing" names no element, so that row cannot be made.
            string path = Models.List("WHOLE_PROJECT",
                Models.Opening("Wall", Models.Walls(doc)[0].UniqueId, 3000, 0, 1500, "400X300"),
                Models.Opening("Wall", Models.Walls(doc)[0].UniqueId, 6000, 0, 1500, "200X250"),
                Models.Opening("Wall", other.UniqueId, 2000, 1524, 1500, "500X300"),
                Models.Opening("StructPanel", floor, 3000, 3000, 2925, "400X300"),
                Models.Opening("StructPanel", floor, 6000, 3000, 2925, "200X250"),
                Models.Opening("StructPanel", "missing", 7000, 3000, 2925, "700X300"));
            List<(string, bool, bool)> slab = null, walls = null, wallsAt200 = null;
            List<string> slabNumbers = null, wallNumbers = null;
            Script script = Report(ChooseList(path).On<OpeningSelectForm>(f => Script.Click(f, "btnOK")), f =>
            {
                walls = Rows(f, "dgOpeningData");
                slab = Rows(f, "dgNoOpeningData");
                wallNumbers = Numbers(f, "dgOpeningData");
                slabNumbers = Numbers(f, "dgNoOpeningData");
                TextBox threshold = Script.Control<TextBox>(f, "tbMergContext");
                threshold.Text = "200";
                // Control.OnLeave is protected, so it is called through reflection to raise Leave
                // as if focus had left the box. The grid is read again afterwards to see the new
                // threshold applied.
                typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(threshold, new object[] { EventArgs.Empty });
                wallsAt200 = Rows(f, "dgOpeningData");
            });

            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), script));

            // wall openings on the structure tab: the width threshold (300 mm) decides, a host on another workset stays locked
            Assert.Equal(new[] { ("400X300", true, false), ("200X250", false, true), ("500X300", false, true) }, walls);
            // At a threshold of 200 the 200X250 row, which is 200 mm wide, is no longer below it
            // and unlocks; the 500X300 row stays locked because its host is on the other workset.
            Assert.Equal(new[] { ("400X300", true, false), ("200X250", true, false), ("500X300", false, true) }, wallsAt200);
            // slab openings on the other tab: no threshold, a missing host stays locked
            Assert.Equal(new[] { ("400X300", true, false), ("200X250", true, false), ("700X300", false, true) }, slab);
            // the locked rows go on numbering after the tickable ones of their grid
            Assert.Equal(new[] { "给排水1", "给排水2", "给排水3" }, slabNumbers);
            Assert.Equal(new[] { "给排水1", "给排水2", "给排水3" }, wallNumbers);
            // the previews were rolled back
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Group)));
        }

        [Fact]
        public void BoxAndLevelModesKeepTheOpeningsInsideTheBoxAndTheLevelBand()
        {
            Document doc = Models.Sample();
            string wall = Models.Walls(doc)[0].UniqueId;
            // Both boxes run along the first wall at y = 0. The 600X300 entry at Z 3500 lies above
            // level 2 (3000 mm), outside the band of level 1, whose plan the sample makes active.
            string path = Models.List("LEVEL",
                Models.Opening("Wall", wall, 3000, 0, 1500, "400X300"),
                Models.Opening("Wall", wall, 9000, 0, 1500, "500X300"),
                Models.Opening("Wall", wall, 4000, 0, 3500, "600X300"));
            // Runs the command once in box or level mode and returns the sizes listed on the
            // report's first tab.
            List<string> Listed(bool box, params double[] rectangle)
            {
                List<string> sizes = null;
                Script script = ChooseList(path).On<OpeningSelectForm>(f =>
                {
                    // The form opens in level mode, matching the list's LEVEL SelectModel.
                    Assert.True(f.IsSelectLevel);
                    Script.Control<RadioButton>(f, box ? "rbSelectBox" : "rbSelectLevel").Checked = true;
                    Script.Click(f, "btnOK");
                });
                if (box)
                {
                    // dragged from right to left: the corners come reversed
                    script.Rectangle(rectangle[0], rectangle[1], rectangle[2], rectangle[3]);
                }
                Report(script, f => sizes = Rows(f, "dgOpeningData").Select(r => r.size).ToList());
                Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), script));
                return sizes;
            }

            // 20 ft is 6096 mm, so the box keeps x 3000 and drops x 9000. The entry at 4000 is
            // inside the box but above the band, leaving only 400X300.
            Assert.Equal(new[] { "400X300" }, Listed(true, 20, 15, -5, -5));
            // Level mode keeps both Z 1500 entries whatever their x, and still drops the one at Z
            // 3500.
            Assert.Equal(new[] { "400X300", "500X300" }, Listed(false));
        }

        [Fact]
        public void StopsWithItsMessagesOnAnUnsavedModelANonEditableWorksetAndCancel()
        {
            Document doc = Models.Sample();
            string path = Models.List("WHOLE_PROJECT", Models.Opening("Wall", Models.Walls(doc)[0].UniqueId, 3000, 0, 1500, "400X300"));
            // Cancelling the path dialog ends the run as Cancelled before any list is read.
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc),
                new Script().On<SelecteXmlPathForm>(f => Script.Click(f, "btnCancel"))));

            IList<WorksetId> worksets = doc.MakeWorkshared("结构");
            // The only workset is made non-editable, so the command shows its workset message and
            // the report then comes up with no rows.
            doc.GetWorksetTable().SetEditable(worksets[0], false);
            doc.Save();
            List<string> rows = null;
            Script script = Report(ChooseList(path).On<OpeningSelectForm>(f => Script.Click(f, "btnOK"))
                .Message("当前工作集为非编辑状态，请设置为编辑状态"), f => rows = Rows(f, "dgOpeningData").Select(r => r.size).ToList());
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), script));
            Assert.Empty(rows);

            using (Transaction tran = new Transaction(doc, "改"))
            {
                tran.Start();
                Models.Walls(doc)[0].Name = "改";
                tran.Commit();
            }
            // The script holds only the message: the unsaved-project check stops the run before
            // the path dialog opens.
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc),
                new Script().Message("当前项目已发生修改还未保存，请保存项目后再开洞。")));
        }

        [Theory]
        [InlineData("开洞操作失效", TransactionStatus.RolledBack)]
        [InlineData("删除重复洞口", TransactionStatus.RolledBack)]
        [InlineData("创建洞口", TransactionStatus.Committed)]
        public void FailureHandlerRollsBackItsTwoTransactionsAndLetsOthersContinue(string name, TransactionStatus status)
        {
            Document doc = Models.Sample();
            Autodesk.Revit.ApplicationServices.Application app = Host.Data(doc).Application.Application;
            // The handler is attached directly, and Transaction.Commit raises FailuresProcessing
            // with the failures posted while the transaction is open.
            app.FailuresProcessing += new CmdOpeningCreate().OnFailuresProcessing;
            Wall wall = Models.Walls(doc)[0];
            Transaction tran = new Transaction(doc, name);
            tran.Start();
            wall.Name = "改";
            // One warning and one error are posted, so the outcome depends only on the
            // transaction's name and not on whether errors are present.
            doc.PostFailure(new FailureMessage(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Warning));
            doc.PostFailure(new FailureMessage(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Error));

            Assert.Equal(status, tran.Commit());
            // A roll back restores the wall's name from before the rename, "常规 - 200mm", the name
            // of its wall type in the sample.
            Assert.Equal(status == TransactionStatus.Committed ? "改" : "常规 - 200mm", wall.Name);
        }
    }
}
