// Stand-in for Revit's API (RevitAPI.dll): not the real library. The elements: each keeps the geometry it was made
// with and gives its bounding box from it. Every mutable state is a field of the element (or of its parameters), so
// a transaction's snapshot can restore it. Creators marked "stand-in only" build what a project template holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB {
    public class Element {
        internal Document m_doc;
        internal ElementId m_id;
        internal string m_name = "";
        internal Category m_category;
        internal WorksetId m_worksetId = WorksetId.InvalidWorksetId;
        internal ElementId m_typeId = ElementId.InvalidElementId, m_levelId = ElementId.InvalidElementId, m_ownerViewId = ElementId.InvalidElementId;
        internal List<Parameter> m_params = new List<Parameter>();
        internal Dictionary<Guid, Entity> m_entities = new Dictionary<Guid, Entity>();

        internal Element(Document doc, BuiltInCategory category, string name) {
            m_doc = doc;
            m_category = doc.Settings.Categories.get_Item(category);
            m_name = name ?? "";
        }

        public ElementId Id => m_id;
        public string UniqueId => m_doc.UniqueIdOf(m_id);
        public Document Document => m_doc;
        public string Name {
            get => m_name;
            set { m_doc.CheckModifiable(); m_name = value; }
        }
        public Category Category => m_category;
        public WorksetId WorksetId => m_worksetId;
        public ElementId LevelId => m_levelId;
        public ElementId OwnerViewId => m_ownerViewId;
        internal bool ViewSpecific => m_ownerViewId != ElementId.InvalidElementId;
        public bool IsValidObject => m_doc.Contains(this);
        public virtual Location Location => null;

        /// <summary>The box of the element's own geometry (a copy), or null when it has none. The view is not used.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => Box()?.Copy();

        /// <summary>
        /// Only the parameters this stub adds exist, so a lookup by the name of any other parameter
        /// gives null, unlike Revit, where elements carry many built-in parameters.
        /// </summary>
        public Parameter LookupParameter(string name) => m_params.FirstOrDefault(p => p.m_name == name);

        public Entity GetEntity(Schema schema) =>
            schema != null && m_entities.TryGetValue(schema.GUID, out Entity e) ? e.Copy() : new Entity();
        public void SetEntity(Entity entity) {
            m_doc.CheckModifiable();
            if (entity == null || !entity.IsValid()) throw new RevitArgumentException("The entity is not valid.");
            m_entities[entity.Schema.GUID] = entity.Copy();
        }

        internal virtual BoundingBoxXYZ Box() => null;
        /// <summary>The elements this one depends on: it is deleted with any of them.</summary>
        internal virtual IEnumerable<ElementId> DependsOn() => new[] { m_typeId, m_levelId, m_ownerViewId };
        internal virtual bool DeletedWith(HashSet<ElementId> deleted) =>
            DependsOn().Any(id => id != ElementId.InvalidElementId && deleted.Contains(id));
        /// <summary>Moves or rotates the element's geometry.</summary>
        internal virtual void Apply(Transform t) { }
        /// <summary>A point standing for the element, used by dimensions.</summary>
        internal virtual XYZ RefPoint() {
            BoundingBoxXYZ b = Box();
            return b == null ? null : (b.Min + b.Max) / 2;
        }

        internal Parameter AddParameter(string name, StorageType type, object value) {
            Parameter p = new Parameter(this, name, type, value);
            m_params.Add(p);
            return p;
        }
        internal double Double(string name, double fallback) {
            Parameter p = LookupParameter(name);
            return p != null && p.m_type == StorageType.Double ? p.AsDouble() : fallback;
        }
        internal static BoundingBoxXYZ LoopsBox(IEnumerable<CurveLoop> loops) =>
            BoundingBoxXYZ.Around(loops.SelectMany(l => l).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }));
        internal static T Get<T>(Document doc, ElementId id, string what) where T : Element =>
            doc.GetElement(id) as T ?? throw new RevitArgumentException("The id is not a " + what + " of this document.");
    }

    public class ElementType : Element {
        internal ElementType(Document doc, BuiltInCategory category, string name) : base(doc, category, name) { }
    }

    public class Family : Element {
        internal BuiltInCategory m_familyCategory;
        internal Family(Document doc, string name, BuiltInCategory category) : base(doc, BuiltInCategory.INVALID, name) {
            m_familyCategory = category;
        }
        /// <summary>Stand-in only: a loaded family of the category (in Revit, loaded from an .rfa).</summary>
        public static Family Create(Document document, string familyName, BuiltInCategory category) =>
            document.Add(new Family(document, familyName, category));
    }

    public class FamilySymbol : ElementType {
        internal ElementId m_familyId;
        internal bool m_active;
        internal FamilySymbol(Family family, string name) : base(family.Document, family.m_familyCategory, name) { m_familyId = family.Id; }

        public string FamilyName => (m_doc.GetElement(m_familyId) as Family)?.Name ?? "";
        public bool IsActive => m_active;
        public void Activate() { m_doc.CheckModifiable(); m_active = true; }

        /// <summary>Stand-in only: a type of the family with length (double) parameters and their default values.
        /// Its instances get copies of the type's parameters. Like a loaded type, it starts inactive.</summary>
        public static FamilySymbol Create(Document document, Family family, string typeName, params (string name, double value)[] doubleParams) {
            document.CheckModifiable();
            FamilySymbol s = document.Add(new FamilySymbol(family, typeName));
            foreach (var (name, value) in doubleParams) s.AddParameter(name, StorageType.Double, value);
            return s;
        }

        /// <summary>Stand-in only: adds a text parameter, with its default value, to the type.</summary>
        public void AddStringParameter(string name, string defaultValue) {
            m_doc.CheckModifiable();
            AddParameter(name, StorageType.String, defaultValue);
        }

        internal override IEnumerable<ElementId> DependsOn() => base.DependsOn().Append(m_familyId);
    }

    public abstract class Location { }

    public class LocationPoint : Location {
        private readonly FamilyInstance m_owner;
        internal LocationPoint(FamilyInstance owner) { m_owner = owner; }
        /// <summary>
        /// Point is read-only here, and this class has no Rotation, unlike Revit, where setting
        /// LocationPoint.Point moves the instance and Rotation gives its angle.
        /// </summary>
        public XYZ Point => m_owner.m_point;
    }

    public class LocationCurve : Location {
        private readonly Element m_owner;
        internal LocationCurve(Element owner) { m_owner = owner; }
        /// <summary>
        /// Each read gives a copy, and the property has no setter, unlike Revit, where assigning
        /// LocationCurve.Curve reshapes or moves the element.
        /// </summary>
        public Curve Curve => (m_owner is Wall w ? w.m_curve : ((CurveElement)m_owner).m_curve).Clone();
    }

    public class FamilyInstance : Element {
        internal XYZ m_point;
        internal double m_rotation;
        internal ElementId m_hostId = ElementId.InvalidElementId;

        internal FamilyInstance(FamilySymbol symbol, string name) : base(symbol.Document, symbol.Category?.BuiltInCategory ?? BuiltInCategory.INVALID, name) { }

        public Element Host => m_doc.GetElement(m_hostId);
        public override Location Location => new LocationPoint(this);
        private XYZ FacingOrientation => Transform.CreateRotation(XYZ.BasisZ, m_rotation).OfVector(XYZ.BasisY);

        /// <summary>Location ± half the largest length parameter (0.5 ft when it has none) in X, Y and Z.</summary>
        internal override BoundingBoxXYZ Box() {
            double max = m_params.Where(p => p.m_type == StorageType.Double).Select(p => p.AsDouble()).DefaultIfEmpty(0).Max();
            XYZ h = new XYZ(1, 1, 1) * (max > 0 ? max / 2 : 0.5);
            return new BoundingBoxXYZ { Min = m_point - h, Max = m_point + h };
        }
        internal override IEnumerable<ElementId> DependsOn() => base.DependsOn().Append(m_hostId);
        internal override void Apply(Transform t) {
            m_point = t.OfPoint(m_point);
            XYZ f = t.OfVector(FacingOrientation);
            m_rotation = Math.Atan2(-f.X, f.Y);
        }
        internal override XYZ RefPoint() => m_point;
    }

    public class Level : Element {
        internal double m_elevation;
        internal Level(Document doc, double elevation, string name) : base(doc, BuiltInCategory.OST_Levels, name) { m_elevation = elevation; }
        public double Elevation => m_elevation;
        public static Level Create(Document document, double elevation) {
            document.CheckModifiable();
            int n = new FilteredElementCollector(document).OfClass(typeof(Level)).Count() + 1;
            return document.Add(new Level(document, elevation, "标高 " + n));
        }
    }

    public class View : Element {
        internal Dictionary<ElementId, OverrideGraphicSettings> m_overrides = new Dictionary<ElementId, OverrideGraphicSettings>();

        internal View(Document doc, string name) : base(doc, BuiltInCategory.OST_Views, name) { }

        public Level GenLevel => m_doc.GetElement(m_levelId) as Level;
        /// <summary>A fresh box around the model elements (±100 ft when there are none).</summary>
        public BoundingBoxXYZ CropBox {
            get {
                BoundingBoxXYZ b = BoundingBoxXYZ.Union(m_doc.Elements.Where(e => !e.ViewSpecific).Select(e => e.Box()));
                return b ?? new BoundingBoxXYZ { Min = new XYZ(-100, -100, -100), Max = new XYZ(100, 100, 100) };
            }
        }
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) {
            m_doc.CheckModifiable();
            m_overrides[elementId] = overrideGraphicSettings.Copy();
        }
    }

    public class ViewPlan : View {
        internal PlanViewRange m_range;
        internal ViewPlan(Level level) : base(level.Document, level.Name) {
            m_levelId = level.Id;
            m_range = new PlanViewRange();
        }
        public PlanViewRange GetViewRange() => m_range;

        /// <summary>A floor plan of the level, named after it. The view family type is not used.</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId) {
            document.CheckModifiable();
            return document.Add(new ViewPlan(Get<Level>(document, levelId, "level")));
        }
    }

    public class WallType : ElementType {
        internal double m_width;
        internal WallType(Document doc, string name, double width) : base(doc, BuiltInCategory.OST_Walls, name) { m_width = width; }
        /// <summary>Stand-in only: a basic wall type of the given width (feet).</summary>
        public static WallType Create(Document document, string name, double width) => document.Add(new WallType(document, name, width));
    }

    public class Wall : Element {
        internal const string HeightParameter = "无连接高度";
        internal Curve m_curve;
        internal Wall(WallType type, Curve curve) : base(type.Document, BuiltInCategory.OST_Walls, type.Name) {
            m_typeId = type.Id;
            m_curve = curve.Clone();
        }

        public double Width => (m_doc.GetElement(m_typeId) as WallType)?.m_width ?? 0;
        /// <summary>The wall's normal in plan: Z × the line's direction.</summary>
        public XYZ Orientation => XYZ.BasisZ.CrossProduct(Direction).Normalize();
        public override Location Location => new LocationCurve(this);
        private XYZ Direction => (m_curve.GetEndPoint(1) - m_curve.GetEndPoint(0)).Normalize();

        /// <summary>A wall of the document's first wall type on the level, 3000 mm high ("无连接高度").</summary>
        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural) {
            document.CheckModifiable();
            Get<Level>(document, levelId, "level");
            WallType type = new FilteredElementCollector(document).OfClass(typeof(WallType)).FirstElement() as WallType
                ?? throw new RevitArgumentException("The document has no wall type.");
            Wall w = document.Add(new Wall(type, curve));
            w.m_levelId = levelId;
            w.AddParameter(HeightParameter, StorageType.Double, 3000 / 304.8);
            return w;
        }

        /// <summary>The line grown by half the width on each side, from the base level up by the height.</summary>
        internal override BoundingBoxXYZ Box() {
            XYZ n = Orientation * (Width / 2);
            double z0 = (m_doc.GetElement(m_levelId) as Level)?.Elevation ?? 0, z1 = z0 + Double(HeightParameter, 0);
            XYZ a = m_curve.GetEndPoint(0), b = m_curve.GetEndPoint(1);
            return BoundingBoxXYZ.Around(new[] { a + n, a - n, b + n, b - n }.SelectMany(p => new[] { new XYZ(p.X, p.Y, z0), new XYZ(p.X, p.Y, z1) }));
        }
        internal override void Apply(Transform t) => m_curve = m_curve.Transformed(t);
        internal override XYZ RefPoint() => m_curve.Evaluate(0.5, true);
    }

    public class FloorType : ElementType {
        internal const string ThicknessParameter = "默认的厚度";
        internal FloorType(Document doc, string name) : base(doc, BuiltInCategory.OST_Floors, name) { }
        /// <summary>Stand-in only: a floor type whose "默认的厚度" is the thickness (feet).</summary>
        public static FloorType Create(Document document, string name, double thickness) {
            FloorType t = document.Add(new FloorType(document, name));
            t.AddParameter(ThicknessParameter, StorageType.Double, thickness);
            return t;
        }
    }

    public class Floor : Element {
        internal List<CurveLoop> m_loops;
        internal Floor(FloorType type, IList<CurveLoop> profile) : base(type.Document, BuiltInCategory.OST_Floors, type.Name) {
            m_typeId = type.Id;
            m_loops = profile.Select(l => l.Copy()).ToList();
        }

        internal FloorType FloorType => m_doc.GetElement(m_typeId) as FloorType;
        internal double Thickness => FloorType?.Double(FloorType.ThicknessParameter, 150 / 304.8) ?? 150 / 304.8;

        /// <summary>A floor with its top at the level's elevation.</summary>
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId) {
            document.CheckModifiable();
            FloorType type = Get<FloorType>(document, floorTypeId, "floor type");
            Get<Level>(document, levelId, "level");
            if (profile == null || profile.Count == 0 || profile.Any(l => !l.IsClosed)) throw new RevitArgumentException("The profile must be closed loops.");
            Floor f = document.Add(new Floor(type, profile));
            f.m_levelId = levelId;
            return f;
        }

        internal override BoundingBoxXYZ Box() {
            BoundingBoxXYZ b = LoopsBox(m_loops);
            double top = (m_doc.GetElement(m_levelId) as Level)?.Elevation ?? 0;
            return new BoundingBoxXYZ { Min = new XYZ(b.Min.X, b.Min.Y, top - Thickness), Max = new XYZ(b.Max.X, b.Max.Y, top) };
        }
        internal override void Apply(Transform t) => m_loops = m_loops.Select(l => l.Copy(t)).ToList();
    }

    public class Opening : Element {
        internal ElementId m_hostId;
        internal List<Curve> m_curves;
        internal Opening(Element host, IEnumerable<Curve> curves) : base(host.Document, BuiltInCategory.OST_FloorOpening, "楼板洞口") {
            m_hostId = host.Id;
            m_curves = curves.Select(c => c.Clone()).ToList();
        }

        public Element Host => m_doc.GetElement(m_hostId);

        /// <summary>The outline in plan through the host floor's thickness.</summary>
        internal override BoundingBoxXYZ Box() {
            BoundingBoxXYZ b = BoundingBoxXYZ.Around(m_curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }));
            BoundingBoxXYZ h = Host?.Box();
            return h == null ? b : new BoundingBoxXYZ { Min = new XYZ(b.Min.X, b.Min.Y, h.Min.Z), Max = new XYZ(b.Max.X, b.Max.Y, h.Max.Z) };
        }
        internal override IEnumerable<ElementId> DependsOn() => base.DependsOn().Append(m_hostId);
        internal override void Apply(Transform t) => m_curves = m_curves.Select(c => c.Transformed(t)).ToList();
    }

    public class CurveElement : Element {
        internal Curve m_curve;
        internal ElementId m_lineStyleId = ElementId.InvalidElementId;
        internal CurveElement(Document doc, Curve curve, string name) : base(doc, BuiltInCategory.OST_Lines, name) { m_curve = curve.Clone(); }

        public override Location Location => new LocationCurve(this);
        public Element LineStyle {
            get => m_doc.GetElement(m_lineStyleId);
            set {
                m_doc.CheckModifiable();
                if (!(value is GraphicsStyle)) throw new RevitArgumentException("The line style must be a GraphicsStyle.");
                m_lineStyleId = value.Id;
            }
        }
        internal override BoundingBoxXYZ Box() => BoundingBoxXYZ.Around(new[] { m_curve.GetEndPoint(0), m_curve.GetEndPoint(1) });
        internal override void Apply(Transform t) => m_curve = m_curve.Transformed(t);
        internal override XYZ RefPoint() => m_curve.Evaluate(0.5, true);
    }

    public class DetailCurve : CurveElement {
        internal DetailCurve(Document doc, Curve curve, string name) : base(doc, curve, name) { }
    }

    public class DetailLine : DetailCurve {
        internal DetailLine(Document doc, Curve curve) : base(doc, curve, "详图线") { }
    }

    public class FilledRegionType : ElementType {
        internal FilledRegionType(Document doc, string name) : base(doc, BuiltInCategory.OST_DetailComponents, name) { }
        /// <summary>Stand-in only: a filled region type.</summary>
        public static FilledRegionType Create(Document document, string name) => document.Add(new FilledRegionType(document, name));
    }

    public class FilledRegion : Element {
        internal List<CurveLoop> m_loops;
        internal ElementId m_lineStyleId = ElementId.InvalidElementId;
        internal FilledRegion(FilledRegionType type, View view, IList<CurveLoop> loops) : base(type.Document, BuiltInCategory.OST_DetailComponents, type.Name) {
            m_typeId = type.Id;
            m_ownerViewId = view.Id;
            m_loops = loops.Select(l => l.Copy()).ToList();
        }

        public static FilledRegion Create(Document document, ElementId typeId, ElementId viewId, IList<CurveLoop> boundaries) {
            document.CheckModifiable();
            FilledRegionType type = Get<FilledRegionType>(document, typeId, "filled region type");
            View view = Get<View>(document, viewId, "view");
            if (boundaries == null || boundaries.Count == 0 || boundaries.Any(l => !l.IsClosed)) throw new RevitArgumentException("The boundaries must be closed loops.");
            return document.Add(new FilledRegion(type, view, boundaries));
        }
        public void SetLineStyleId(ElementId id) {
            m_doc.CheckModifiable();
            m_lineStyleId = Get<GraphicsStyle>(m_doc, id, "line style").Id;
        }
        internal override BoundingBoxXYZ Box() => LoopsBox(m_loops);
        internal override void Apply(Transform t) => m_loops = m_loops.Select(l => l.Copy(t)).ToList();
    }

    public class GraphicsStyle : Element {
        internal GraphicsStyle(Category category) : base(category.m_doc, BuiltInCategory.INVALID, category.Name) { }
    }

    public class LinePatternElement : Element {
        internal LinePatternElement(Document doc, string name) : base(doc, BuiltInCategory.INVALID, name) { }
        /// <summary>Stand-in only: a named line pattern (Revit's Create takes a LinePattern).</summary>
        public static LinePatternElement Create(Document document, string name) => document.Add(new LinePatternElement(document, name));
        public static LinePatternElement GetLinePatternElementByName(Document document, string name) =>
            document.Elements.OfType<LinePatternElement>().FirstOrDefault(e => e.Name == name);
    }

    public class IndependentTag : Element {
        internal ElementId m_taggedId;
        internal XYZ m_head;
        internal IndependentTag(FamilySymbol type, View view, Element tagged, XYZ head) : base(view.Document, BuiltInCategory.OST_GenericModelTags, type.Name) {
            m_typeId = type.Id;
            m_ownerViewId = view.Id;
            m_taggedId = tagged.Id;
            m_head = head;
        }

        /// <summary>Tags a generic model with the document's first generic model tag type.</summary>
        public static IndependentTag Create(Document document, ElementId ownerViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ pnt) {
            // addLeader, tagMode and tagOrientation are never read, and only generic models can be
            // tagged, unlike Revit, which tags any category whose tag family is loaded and honors
            // those arguments.
            document.CheckModifiable();
            View view = Get<View>(document, ownerViewId, "view");
            Element tagged = Get<Element>(document, referenceToTag?.ElementId ?? ElementId.InvalidElementId, "element");
            FamilySymbol type = tagged.Category?.BuiltInCategory != BuiltInCategory.OST_GenericModel ? null :
                document.Elements.OfType<FamilySymbol>().FirstOrDefault(s => s.Category?.BuiltInCategory == BuiltInCategory.OST_GenericModelTags);
            if (type == null) throw new RevitArgumentException("No tag type is loaded for the category of the element.");
            return document.Add(new IndependentTag(type, view, tagged, pnt));
        }

        public ElementId TaggedLocalElementId => m_taggedId;
        internal override BoundingBoxXYZ Box() => new BoundingBoxXYZ { Min = m_head - new XYZ(0.5, 0.5, 0.5), Max = m_head + new XYZ(0.5, 0.5, 0.5) };
        internal override IEnumerable<ElementId> DependsOn() => base.DependsOn().Append(m_taggedId);
        internal override void Apply(Transform t) => m_head = t.OfPoint(m_head);
        internal override XYZ RefPoint() => m_head;
    }

    public class TextNoteType : ElementType {
        internal TextNoteType(Document doc, string name) : base(doc, BuiltInCategory.OST_TextNotes, name) { }
        /// <summary>Stand-in only: a text note type.</summary>
        public static TextNoteType Create(Document document, string name) => document.Add(new TextNoteType(document, name));
    }

    public class TextNote : Element {
        internal XYZ m_coord;
        internal string m_text;
        internal TextNote(TextNoteType type, View view, XYZ position, string text) : base(type.Document, BuiltInCategory.OST_TextNotes, type.Name) {
            m_typeId = type.Id;
            m_ownerViewId = view.Id;
            m_coord = position;
            m_text = text;
        }
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) {
            document.CheckModifiable();
            return document.Add(new TextNote(Get<TextNoteType>(document, typeId, "text note type"), Get<View>(document, viewId, "view"), position, text));
        }
        public string Text => m_text;
        internal override BoundingBoxXYZ Box() => new BoundingBoxXYZ { Min = m_coord - new XYZ(0.5, 0.5, 0.5), Max = m_coord + new XYZ(0.5, 0.5, 0.5) };
        internal override void Apply(Transform t) => m_coord = t.OfPoint(m_coord);
        internal override XYZ RefPoint() => m_coord;
    }

    public class Dimension : Element {
        internal Line m_line;
        internal List<ElementId> m_refs;
        internal Dimension(View view, Line line, IEnumerable<ElementId> refs) : base(view.Document, BuiltInCategory.OST_Dimensions, "线性尺寸标注样式") {
            m_ownerViewId = view.Id;
            m_line = (Line)line.Clone();
            m_refs = refs.ToList();
        }

        public Curve Curve => m_line.Clone();
        /// <summary>The distance, along the line, between the first and the last reference's points.</summary>
        public double? Value {
            get {
                // The value is always the distance between the first and last reference points,
                // even with three or more references, unlike Revit, where Value is null for a
                // dimension of several segments. Each point comes from the referenced element's
                // RefPoint, not from a face or edge.
                List<double> t = Positions();
                return t.Count < 2 ? (double?)null : Math.Abs(t[t.Count - 1] - t[0]);
            }
        }

        private List<double> Positions() => m_refs.Select(id => m_doc.GetElement(id)?.RefPoint()).Where(p => p != null)
            .Select(p => (p - m_line.Origin).DotProduct(m_line.Direction)).ToList();
        internal override BoundingBoxXYZ Box() {
            List<double> t = Positions();
            return t.Count == 0 ? null : BoundingBoxXYZ.Around(t.Select(s => m_line.Origin + m_line.Direction * s));
        }
        internal override IEnumerable<ElementId> DependsOn() => base.DependsOn().Concat(m_refs);
        internal override void Apply(Transform t) => m_line = (Line)m_line.Transformed(t);
    }

    public class Group : Element {
        internal List<ElementId> m_members;
        internal Group(Document doc, IEnumerable<ElementId> members, string name) : base(doc, BuiltInCategory.OST_IOSModelGroups, name) {
            m_members = members.ToList();
        }
        /// <summary>
        /// GetMemberIds is internal in this stub, so code outside it cannot list a group's members,
        /// unlike Revit, where Group.GetMemberIds is public.
        /// </summary>
        internal IList<ElementId> GetMemberIds() => m_members.Where(id => m_doc.GetElement(id) != null).ToList();
        internal override BoundingBoxXYZ Box() => BoundingBoxXYZ.Union(GetMemberIds().Select(id => m_doc.GetElement(id).Box()));
        /// <summary>A group goes when all its members are gone.</summary>
        internal override bool DeletedWith(HashSet<ElementId> deleted) => GetMemberIds().All(deleted.Contains);
    }

    public class RevitLinkInstance : Element {
        internal Document m_link;
        internal RevitLinkInstance(Document host, Document link) : base(host, BuiltInCategory.OST_RvtLinks, link.Title) { m_link = link; }
        public Document GetLinkDocument() => m_link;
        internal override BoundingBoxXYZ Box() => BoundingBoxXYZ.Union(m_link.Elements.Where(e => !e.ViewSpecific).Select(e => e.Box()));
    }

    public static class ElementTransformUtils {
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle) {
            document.CheckModifiable();
            // Elements that do not override Apply keep their geometry, because the base Apply does
            // nothing. This covers groups, levels, views and links, unlike Revit, where rotating a
            // group also rotates its members.
            Element.Get<Element>(document, elementToRotate, "element").Apply(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        }
    }
}
