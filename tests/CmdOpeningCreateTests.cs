using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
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

        private static Element[] Openings(Document doc) =>
            new FilteredElementCollector(doc).WhereElementIsNotElementType().Where(OpeningXData.IsIncludeSchema).ToArray();

        [Fact]
        public void CreatesTheListedOpeningsInTheirHostsAndWritesTheListBack()
        {
            Document doc = Models.Sample();
            var walls = Models.Walls(doc);
            string path = Models.List("SELECTION_BOX",
                Models.Opening("Wall", walls[0].UniqueId, 3000, 0, 1500, "400X300"),
                Models.Opening("Wall", walls[1].UniqueId, 10000, 3000, 1200, "200"));
            Script script = ChooseList(path)
                .On<OpeningSelectForm>(f => Script.Click(f, "btnOK"))
                .Rectangle(-5, -5, 40, 15)
                .On<OpeningCreateReportForm>(f =>
                {
                    Script.Control<TabControl>(f, "tabControlConfigOpening").SelectedIndex = 1;
                    Script.Click(f, "btnSelect");
                })
                .Message("开洞完成~");

            Assert.Equal(Result.Succeeded, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), script));

            Element[] openings = Openings(doc);
            Assert.Equal(2, openings.Length);
            OpeningXData data = new OpeningXData();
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
            Assert.Equal(new[] { "AlreadyOperating", "AlreadyOperating" }, list.Elements("Opening").Select(e => (string)e.Attribute("State")));
            Assert.Equal(openings.Select(o => o.UniqueId), list.Elements("Opening").Select(e => (string)e.Attribute("Guid")));

            // run again on the written-back list: nothing is offered, nothing is made twice
            doc.Save();
            Script again = ChooseList(path)
                .On<OpeningSelectForm>(f => Script.Click(f, "btnOK"))
                .Rectangle(-5, -5, 40, 15)
                .On<OpeningCreateReportForm>(f => Script.Click(f, "btnSelect"))
                .Message("至少选择一个开洞!")
                .On<OpeningCreateReportForm>(f => Script.Click(f, "btnCancel"));
            Assert.Equal(Result.Cancelled, Host.Execute(new CmdOpeningCreate(), Host.Data(doc), again));
            Assert.Equal(2, Openings(doc).Length);
        }
    }
}
