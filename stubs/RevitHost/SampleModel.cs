// Stand-in for the Revit program: the small sample model it opens, built in code as a project template has it;
// not Revit.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace RevitHost {
    /// <summary>
    /// 示例项目：两个标高及其平面视图、四面墙、一块楼板、一根结构柱、洞口族类型、标记、线型、填充区域类型、文字类型
    /// </summary>
    public static class SampleModel {
        public static Document Build() {
            Document doc = new Document("示例项目");
            using (Transaction trans = new Transaction(doc, "示例模型")) {
                trans.Start();
                Level level1 = Level.Create(doc, 0);
                level1.Name = "标高 1";
                Level level2 = Level.Create(doc, Mm(3000));
                level2.Name = "标高 2";
                ViewPlan plan1 = ViewPlan.Create(doc, ElementId.InvalidElementId, level1.Id);
                plan1.Name = "标高 1";
                ViewPlan plan2 = ViewPlan.Create(doc, ElementId.InvalidElementId, level2.Id);
                plan2.Name = "标高 2";

                WallType.Create(doc, "常规 - 200mm", Mm(200));
                XYZ[] corners = { Pt(0, 0), Pt(10000, 0), Pt(10000, 6000), Pt(0, 6000) };
                for (int i = 0; i < 4; i++) {
                    Wall.Create(doc, Line.CreateBound(corners[i], corners[(i + 1) % 4]), level1.Id, false);
                }

                FloorType floorType = FloorType.Create(doc, "常规 - 150mm", Mm(150));
                CurveLoop outline = new CurveLoop();
                for (int i = 0; i < 4; i++) {
                    outline.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
                }
                Floor.Create(doc, new List<CurveLoop> { outline }, floorType.Id, level2.Id);

                Family columnFamily = Family.Create(doc, "混凝土-矩形-柱", BuiltInCategory.OST_StructuralColumns);
                FamilySymbol column = FamilySymbol.Create(doc, columnFamily, "400 x 400mm", ("b", Mm(400)), ("h", Mm(400)));
                if (!column.IsActive) {
                    column.Activate();
                }
                doc.Create.NewFamilyInstance(Pt(5000, 3000), column, level1, StructuralType.Column);

                Family rect = Family.Create(doc, "矩形洞口", BuiltInCategory.OST_GenericModel);
                AddOpeningStrings(FamilySymbol.Create(doc, rect, "矩形洞口",
                    ("洞口宽度", Mm(300)), ("洞口高度", Mm(300)), ("洞口深度", Mm(200))));
                Family circle = Family.Create(doc, "圆形洞口", BuiltInCategory.OST_GenericModel);
                AddOpeningStrings(FamilySymbol.Create(doc, circle, "圆形洞口", ("洞口直径", Mm(200)), ("洞口深度", Mm(200))));

                Family tagFamily = Family.Create(doc, "洞口标记", BuiltInCategory.OST_GenericModelTags);
                FamilySymbol.Create(doc, tagFamily, "洞口标记").AddStringParameter("标签", "洞口标注");

                LinePatternElement.Create(doc, "划线");
                FilledRegionType.Create(doc, "开洞填充");
                TextNoteType.Create(doc, "3.5mm");
                trans.Commit();

                new UIDocument(doc).ActiveView = plan1;
            }
            // Revit's Document.Save throws for a document that was never saved to a file, which
            // needs SaveAs first; here the new sample project is saved straight away.
            doc.Save();
            return doc;
        }

        private static void AddOpeningStrings(FamilySymbol symbol) {
            symbol.AddStringParameter("洞口编号", "");
            symbol.AddStringParameter("开洞专业", "");
            symbol.AddStringParameter("洞口标注", "");
        }

        private static double Mm(double mm) {
            return mm / 304.8;
        }

        private static XYZ Pt(double xMm, double yMm) {
            return new XYZ(Mm(xMm), Mm(yMm), 0);
        }
    }
}
