/*
 * Tests the opening removal command, which lists openings in groups keyed by creation date,
 * designer and specialty and deletes a ticked group together with the 2D outlines and tracking
 * lines whose ids are stored on the openings. The tests build two dated groups, attach 2D elements
 * the way the annotation command does, and drive the removal form through a script. Other tests
 * check that stopping the progress window rolls everything back, how OpeningData compares groups,
 * and that the command refuses a model that has unsaved changes or no openings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HYCodeBase.WinForm;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCreate;
using Structure_OpeningCreate.Cmd;
using Structure_OpeningCreate.ConfigForm;
using WelviVio.ProgressBar;
using Xunit;

namespace OpeningCreate.Tests
{
    public class CmdOpeningRemoveTests
    {
        private static readonly string Older = new DateTime(2026, 12, 1, 9, 0, 0).ToString();
        private static readonly string Newer = new DateTime(2026, 12, 2, 9, 0, 0).ToString();

        /// <summary>An outline and a tracking line for the opening, their ids stored on it as 开洞标注 does.</summary>
        private static List<Element> Add2D(Document doc, Element opening)
        {
            // Builds a 2 ft square outline centred on the opening, plus a diagonal detail line
            // across it.
            XYZ p = ((LocationPoint)opening.Location).Point;
            XYZ[] corners = { new XYZ(p.X - 1, p.Y - 1, 0), new XYZ(p.X + 1, p.Y - 1, 0), new XYZ(p.X + 1, p.Y + 1, 0), new XYZ(p.X - 1, p.Y + 1, 0) };
            // The (i + 1) % 4 step joins the last corner back to the first, so the loop is closed.
            CurveLoop loop = CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(corners[i], corners[(i + 1) % 4])).ToList());
            using (Transaction tran = new Transaction(doc, "2D"))
            {
                tran.Start();
                ElementId typeId = new FilteredElementCollector(doc).OfClass(typeof(FilledRegionType)).FirstElementId();
                FilledRegion region = FilledRegion.Create(doc, typeId, doc.ActiveView.Id, new List<CurveLoop> { loop });
                DetailCurve line = doc.Create.NewDetailCurve(doc.ActiveView, Line.CreateBound(corners[0], corners[2]));
                OpeningXData data = new OpeningXData();
                // Loads the opening's existing data before the two setters write their ids onto
                // it.
                data.ReadOpeningXData(opening);
                data.Set2DUniqueId(region.UniqueId, opening);
                data.SetLineUniqueId(new List<string> { line.UniqueId }, opening);
                tran.Commit();
                // Saving clears the modified state, since the removal command refuses a modified
                // model (see the last test).
                doc.Save();
                return new List<Element> { region, line };
            }
        }

        /// <summary>
        /// Makes an older group of two wall openings and a newer group of one, each group sharing
        /// one creation date.
        /// </summary>
        private static (Document doc, List<Element> older, List<Element> newer) TwoGroups()
        {
            Document doc = Models.Sample();
            string wall = Models.Walls(doc)[0].UniqueId;
            List<Element> older = Models.Make(doc, Older, Models.Opening("Wall", wall, 2000, 0, 1500, "400X300"),
                Models.Opening("Wall", wall, 4000, 0, 1500, "200"));
            List<Element> newer = Models.Make(doc, Newer, Models.Opening("Wall", wall, 6000, 0, 1500, "400X300"));
            return (doc, older, newer);
        }

        [Fact]
        public void RemovesTheTickedGroupWithItsOutlinesAndTrackingLines()
        {
            (Document doc, List<Element> older, List<Element> newer) = TwoGroups();
            List<Element> parts = older.SelectMany(o => Add2D(doc, o)).ToList();
            List<string> ids = older.Concat(parts).Select(e => e.UniqueId).ToList();
            List<object[]> rowsBefore = null, rowsAfter = null;
            // Skips the first two cells, the first being the tick box, so each row reads designer,
            // date and count.
            List<object[]> Rows(Form f) => Script.Control<DataGridView>(f, "dgOpenings").Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Value).ToArray()).ToList();
            Script script = new Script().On<OpeningRemoveForm>(f =>
            {
                rowsBefore = Rows(f);
                // Rows are sorted newest first, so row 1 is the older group.
                Script.Control<DataGridView>(f, "dgOpenings").Rows[1].Cells[0].Value = true;
                Script.Click(f, "btnDelete");
                rowsAfter = Rows(f);
                Script.Click(f, "btnClose");
            });

            Assert.Equal(Result.Succeeded, Host.Execute(new CmdOpeningRemove(), Host.Data(doc), script));

            // newest first, with designer, date and count
            Assert.Equal(new[] { new object[] { Newer, 1 }, new object[] { Older, 2 } }, rowsBefore.Select(r => new[] { r[1], r[2] }));
            Assert.Equal(new[] { new object[] { "张工", Newer, 1 } }, rowsAfter);
            // The deleted group's openings, outlines and tracking lines are all gone, while the
            // newer opening remains.
            Assert.All(ids, id => Assert.Null(doc.GetElement(id)));
            Assert.True(newer[0].IsValidObject);
        }

        [Fact]
        public void StopOnTheProgressWindowLeavesTheModelAsItWas()
        {
            (Document doc, List<Element> older, _) = TwoGroups();
            // Forms one group from the two older openings: one through initialisation and the
            // other added to its 3D list.
            OpeningData data = new OpeningData { m_doc = doc };
            data.OpeningDataIni(older[0]);
            data.m_ListOpening3D.Add(older[1]);

            bool removed = Host.Run(() =>
            {
                // Queues a click on the progress window's Stop button, which runs once
                // RemoveOpenings shows that window.
                Host.Post(() => Script.Click(Script.Dialogs().OfType<ProgressBarForm>().Single(), "buttonStop"));
                return data.RemoveOpenings(new WindowHandle(IntPtr.Zero));
            });

            Assert.False(removed);
            Assert.True(older.All(e => e.IsValidObject));
            // An unmodified document shows that any deletions already made were rolled back.
            Assert.False(doc.IsModified);
        }

        [Fact]
        public void GroupsByCreateDateDesignerAndSpecialty()
        {
            Document doc = Models.Sample();
            string wall = Models.Walls(doc)[0].UniqueId;
            List<Element> made = Models.Make(doc, Older, Models.Opening("Wall", wall, 2000, 0, 1500, "400X300"),
                Models.Opening("Wall", wall, 4000, 0, 1500, "400X300"),
                Models.Opening("Wall", wall, 6000, 0, 1500, "400X300", "Designer=\"李工\" ").Replace("Designer=\"张工\" ", ""));
            made.Add(Models.Make(doc, Newer, Models.Opening("Wall", wall, 8000, 0, 1500, "400X300"))[0]);
            OpeningData group = new OpeningData();
            group.OpeningDataIni(made[0]);

            // Only openings with the same date and designer belong to the group; a different
            // designer or a different date is excluded.
            Assert.Equal(new[] { true, true, false, false }, made.Select(group.Equals));
            Assert.False(group.Equals(new OpeningData()));
            // the 李工 group has the same date: the two sort as equal, as a group does with itself
            OpeningData other = new OpeningData();
            other.OpeningDataIni(made[2]);
            Assert.Equal((0, 0), (group.CompareTo(other), group.CompareTo(group)));
        }

        [Fact]
        public void RefusesAnUnsavedModelAndOneWithoutOpenings()
        {
            Document doc = Models.Sample();
            // A fresh sample model has no openings, so the command shows its message and cancels.
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningRemove(), Host.Data(doc), new Script().Message("当前文档里没有任何机电提资信息!")));
            using (Transaction tran = new Transaction(doc, "改"))
            {
                tran.Start();
                // Renaming a wall after the last save leaves the document modified, which the
                // command refuses.
                Models.Walls(doc)[0].Name = "改";
                tran.Commit();
            }
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningRemove(), Host.Data(doc), new Script().Message("当前模型已经被修改，请先载入!")));
        }
    }
}
