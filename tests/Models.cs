using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using RevitHost;
using Structure_OpeningCommon.DbOpening;

namespace OpeningCreate.Tests
{
    /// <summary>
    /// The host's sample model and opening-request lists that fit it (lengths in mm, as the list has them).
    /// </summary>
    internal static class Models
    {
        public static Document Sample() => SampleModel.Build();

        /// <summary>Walls in the order the sample builds them: bottom (y 0), right (x 10000), top, left.</summary>
        public static List<Wall> Walls(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().ToList();

        public static Floor Floor(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Floor)).Cast<Floor>().Single();

        public static ViewPlan Plan(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(ViewPlan)).Cast<ViewPlan>().Single(v => v.Name == name);

        /// <summary>One &lt;Opening&gt; of the list: attributes as name=value pairs.</summary>
        public static string Opening(string host, string hostUniqueId, double x, double y, double z, string size, string extra = "")
        {
            string[] sizes = size.Split('X');
            string profile = sizes.Length == 2
                ? $"Profile=\"Rect\" Width=\"{sizes[0]}\" Height=\"{sizes[1]}\""
                : $"Profile=\"Circle\" Diameter=\"{sizes[0]}\"";
            return $"  <Opening Specialty=\"给排水\" Designer=\"张工\" DesignDate=\"2026-12-01\" Host=\"{host}\" " +
                   $"HostUniqueId=\"{hostUniqueId}\" CutObject=\"BREAK_THROUGH\" {profile} X=\"{x}\" Y=\"{y}\" Z=\"{z}\" " +
                   $"AxisX=\"1-2\" AxisY=\"A\" FloorPlan=\"标高 1\" Remark=\"否\" {extra}/>";
        }

        /// <summary>Writes a list file and returns its path.</summary>
        public static string List(string selectModel, params string[] openings)
        {
            string path = Path.Combine(Host.DataFolder, Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path, $"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<OpeningList SelectModel=\"{selectModel}\">\n" +
                string.Join("\n", openings) + "\n</OpeningList>\n", Encoding.UTF8);
            return path;
        }

        /// <summary>
        /// Makes the list's openings as 开洞 does (create, shared parameters), with one create date: one group.
        /// </summary>
        public static List<Element> Make(Document doc, string createDate, params string[] openings)
        {
            new DbOpeningImpExpManager(List("WHOLE_PROJECT", openings)).ImportOpeningByXml(out LinkedList<DbOpeningBase> list);
            DbOpeningBase.m_lstLevel = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().ToList();
            List<Element> made = new List<Element>();
            int number = 1;
            foreach (DbOpeningBase opening in list)
            {
                opening.m_strOpeningName = opening.m_strSpecialty + "-" + number++;
                opening.SetCreateOpeningDate(createDate);
                opening.CreateOpeningFamilyInstance(new ViewScene { m_viewOpening2D = doc.ActiveView }, out Element element, out Element _);
                opening.AddSharedParameters(element);
                made.Add(element);
            }
            doc.Save();
            return made;
        }
    }
}
