/*
 * Tests the opening annotation command and its helpers against a sample Revit model, driving the
 * command's dialogs and picks through a scripted host. Each test builds openings through
 * Models.Make, runs the command or form inside the host, and then checks the annotation elements
 * it created, the ids stored in the opening's OpeningXData, and its parameters. The last two tests
 * call the list form's opening filter and the TrackDimensions nearest-edge search directly.
 * Millimetre inputs are converted to Revit's internal feet, and lengths that are read back are
 * converted to millimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using HYCodeBase.WinForm;
using Structure_OpeningCommon.OpeningEX;
using Structure_OpeningCommon.TrackDim;
using Structure_OpeningCreate.Cmd;
using Structure_OpeningCreate.ConfigForm;
using Xunit;

namespace OpeningCreate.Tests
{
    public class CmdOpeningDimensionTests
    {
        /// <summary>
        /// Millimetres per foot: millimetre values are divided by it before they go into Revit, and
        /// lengths read back are multiplied by it.
        /// </summary>
        private const double Ft = 304.8;

        /// <summary>
        /// Collects every element of exact class T in the document, so each count assertion sees
        /// the whole model and not just one view.
        /// </summary>
        private static List<T> All<T>(Document doc) where T : Element =>
            new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().ToList();

        [Fact]
        public void AnnotatesThePickedOpeningWithOutlineTagAndTrackingDimensions()
        {
            Document doc = Models.Sample();
            Element opening = Models.Make(doc, DateTime.Now.ToString(),
                Models.Opening("Wall", Models.Walls(doc)[0].UniqueId, 3000, 0, 1500, "400X300"))[0];
            // the same opening picked twice: one outline, the tag and the tracking lines replaced
            Script script = new Script()
                .On<OpeningSignForm>(f => Script.Click(f, "btnOK"))
                .Rectangle(8, -2, 12, 2).Point(3000 / Ft, 5)
                .Rectangle(8, -2, 12, 2).Point(3000 / Ft, 5)
                .Escape();

            // The script is consumed in order: the sign form is confirmed, then each
            // rectangle-and-point pair answers one pick, and Escape ends the pick loop.
            Assert.Equal(Result.Succeeded, Host.Execute(new CmdOpeningDimension(), Host.Data(doc), script));

            OpeningXData data = new OpeningXData();
            Assert.True(data.ReadOpeningXData(opening));
            // A single filled region shows that the second pick replaced the first outline rather
            // than adding another.
            FilledRegion outline = Assert.Single(All<FilledRegion>(doc));
            Assert.Equal(outline.UniqueId, data.m_str2DUniqueId);
            IndependentTag tag = Assert.Single(All<IndependentTag>(doc));
            // The stored id and the tagged element are checked together, so a tag on some other
            // element fails the test.
            Assert.Equal((tag.UniqueId, opening.Id), (data.m_strDimUniqueId, tag.TaggedLocalElementId));
            // The parameter holds only the first figure of the "400X300" size.
            Assert.Equal("400", opening.LookupParameter("洞口标注").AsString());
            Assert.NotEmpty(data.m_lstLineGuid);
            // The stored line ids must equal exactly the detail curves in the model, so no
            // tracking line from the first pick survives.
            Assert.Equal(data.m_lstLineGuid.OrderBy(s => s), All<DetailCurve>(doc).Select(c => c.UniqueId).OrderBy(s => s));
            // the tracking dimension runs to the left wall's face, on the side away from the tag (direction rule)
            Dimension dimension = Assert.Single(All<Dimension>(doc));
            Line line = (Line)dimension.Curve;
            // The tag point was picked at Y = 5 ft, so a dimension line below Y = 0 lies on the
            // opposite side.
            Assert.True(line.Origin.Y < 0);
            // The opening sits at 3000 mm and the left wall's face is found at 100 mm (see the
            // search test), so 3000 − 100 = 2900.
            Assert.Equal(2900, dimension.Value.Value * Ft, 3);
        }

        [Fact]
        public void CustomPrefixWritesTheTextAndAnEmptyPrefixIsRefused()
        {
            Document doc = Models.Sample();
            Element opening = Models.Make(doc, DateTime.Now.ToString(),
                Models.Opening("Wall", Models.Walls(doc)[0].UniqueId, 3000, 0, 1500, "400X300"))[0];
            Script script = new Script()
                .On<OpeningSignForm>(f => Script.Click(f, "btnOK"))
                .On<OpeningSignMainForm>(f =>
                {
                    Script.Control<RadioButton>(f, "radioButton_CustomizePrefix").Checked = true;
                    Script.Control<TextBox>(f, "textBox_DimPrefix").Text = "KD";
                })
                .Rectangle(8, -2, 12, 2)
                .Then("empty prefix", () =>
                {
                    Form main = Script.Dialogs().OfType<OpeningSignMainForm>().SingleOrDefault();
                    // Returns false, leaving the prefix untouched, unless a pick prompt is pending
                    // and the main form is open.
                    if (PickInput() == null || main == null)
                    {
                        return false;
                    }
                    Script.Control<TextBox>(main, "textBox_DimPrefix").Text = "";
                    return true;
                })
                .Rectangle(8, -2, 12, 2)
                .Message("S4882")
                .On<OpeningSignMainForm>(f => f.Close());

            Assert.Equal(Result.Succeeded, Host.Execute(new CmdOpeningDimension(), Host.Data(doc), script));

            TextNote note = Assert.Single(All<TextNote>(doc));
            // The custom prefix is joined to the first size figure, so "KD" and "400" give
            // "KD400".
            Assert.Equal("KD400", note.Text);
            OpeningXData data = new OpeningXData();
            data.ReadOpeningXData(opening);
            Assert.Equal(note.UniqueId, data.m_strDimUniqueId);
            // A custom prefix writes a text note instead of a tag, and the refused empty-prefix
            // pick adds nothing.
            Assert.Empty(All<IndependentTag>(doc));
        }

        private static string PickInput() => Autodesk.Revit.UI.Selection.PickInput.Prompt;

        [Fact]
        public void ListFormFlagsOpeningsBelowTheTopClipPlaneAboveTheSizeAndNotFloorOpenings()
        {
            Document doc = Models.Sample();
            Wall wall = Models.Walls(doc)[0];
            List<Element> made = Models.Make(doc, DateTime.Now.ToString(),
                Models.Opening("Wall", wall.UniqueId, 2000, 0, 1500, "400X300"),
                Models.Opening("Wall", wall.UniqueId, 4000, 0, 2300, "400X300"),
                Models.Opening("Wall", wall.UniqueId, 6000, 0, 1000, "300X300"),
                Models.Opening("Floor", Models.Floor(doc).UniqueId, 3000, 1500, 2925, "400X400"));
            UIDocument uiDoc = new UIDocument(doc);

            // Opens the main list form with an optional size threshold and maps each flagged
            // opening to its index in made; an opening that is not in made would map to −1.
            Dictionary<int, bool> Flags(string threshold) => Host.Run(() =>
            {
                Dictionary<Element, bool> openings = null;
                OpeningSignMainForm form = new OpeningSignMainForm(new WindowHandle(IntPtr.Zero), uiDoc, ref openings);
                form.Show();
                // Pumps pending messages so that the shown form has finished loading before its
                // threshold box is changed.
                Application.DoEvents();
                if (threshold != null)
                {
                    Script.Control<TextBox>(form, "HYTextBox_PokeScale").Text = threshold;
                }
                Dictionary<int, bool> flags = CmdOpeningDimension.GetOpenings().ToDictionary(p => made.IndexOf(p.Key), p => p.Value);
                form.Close();
                return flags;
            });

            // With the default threshold all three wall openings are listed, and only the one at
            // 2300 mm elevation is flagged false.
            Assert.Equal(new Dictionary<int, bool> { [0] = true, [1] = false, [2] = true }, Flags(null));
            // A 350 threshold drops the 300X300 opening from the list entirely.
            Assert.Equal(new Dictionary<int, bool> { [0] = true, [1] = false }, Flags("350"));
            uiDoc.ActiveView = Models.Plan(doc, "标高 2");
            // In the upper plan only the floor opening is listed, and it is flagged false.
            Assert.Equal(new Dictionary<int, bool> { [3] = false }, Flags(null));
        }

        [Fact]
        public void NearestEdgeSearchFindsWallFacesCentreLinesAndColumns()
        {
            Document doc = Models.Sample();
            XYZ Mm(double x, double y, double z) => new XYZ(x / Ft, y / Ft, z / Ft);
            // Runs the nearest-edge search from point along ±dir (100 ft each way) inside the
            // host's view box, or inside a fixed model-wide box when there is no host, and returns
            // the X of the hit in mm rounded to 3 places, or null when nothing is found.
            double? Search(XYZ point, XYZ dir, Element host, bool bothSides, int locType)
            {
                BoundingBoxXYZ box = host?.get_BoundingBox(doc.ActiveView) ?? new BoundingBoxXYZ { Min = Mm(-1000, -1000, 0), Max = Mm(11000, 7000, 0) };
                TrackDimensions search = new TrackDimensions(doc, point, point + dir * 100, point - dir * 100, host?.UniqueId ?? "", bothSides);
                XYZ found = search.GetRecentPt(box.Min, box.Max, 0, new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_StructuralColumns }, locType) as XYZ;
                return found == null ? (double?)null : Math.Round(found.X * Ft, 3);
            }
            Wall bottom = Models.Walls(doc)[0];

            // wall opening: along its wall, to the left wall's inner face, or its centre line
            Assert.Equal(100, Search(Mm(3000, 0, 0), XYZ.BasisX, bottom, true, 0));
            // With locType 1 the hit is the wall's centre line at 0 mm instead of its face at 100
            // mm.
            Assert.Equal(0, Search(Mm(3000, 0, 0), XYZ.BasisX, bottom, true, 1));
            // the column's face is nearer than the walls
            Assert.Equal(4800, Search(Mm(3000, 3000, 0), XYZ.BasisX, null, true, 0));

            // floor openings in the upper plan: a rectangular one looks along +X only, a round one both ways
            new UIDocument(doc).ActiveView = Models.Plan(doc, "标高 2");
            Floor floor = Models.Floor(doc);
            // Looking only along +X from 3000 mm, the first face is at 9900 mm; with both sides
            // allowed, the face at 100 mm on the −X side wins.
            Assert.Equal(9900, Search(Mm(3000, 1500, 3000), XYZ.BasisX, floor, false, 0));
            Assert.Equal(100, Search(Mm(3000, 1500, 3000), XYZ.BasisX, floor, true, 0));
        }
    }
}
