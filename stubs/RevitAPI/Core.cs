// Stand-in for Revit's API (RevitAPI.dll): not the real library. Attributes, exceptions, the application, ids,
// references, categories, parameters, view settings and worksets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB.Events;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.Attributes {
    public enum RegenerationOption { Manual }
    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.Exceptions {
    public class OperationCanceledException : Exception {
        public OperationCanceledException() : base("The user aborted the pick operation.") { }
        public OperationCanceledException(string message) : base(message) { }
    }

    public class ArgumentException : Exception {
        public ArgumentException() { }
        public ArgumentException(string message) : base(message) { }
    }

    public class InvalidOperationException : Exception {
        public InvalidOperationException() { }
        public InvalidOperationException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.ApplicationServices {
    /// <summary>The session (one per host). A UIApplication made with it binds its document to it.</summary>
    public class Application {
        public Application() { }
        public event EventHandler<FailuresProcessingEventArgs> FailuresProcessing;
        internal void RaiseFailuresProcessing(FailuresProcessingEventArgs e) => FailuresProcessing?.Invoke(this, e);
    }
}

namespace Autodesk.Revit.DB.Structure {
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}

namespace Autodesk.Revit.DB {
    public class ElementId : IComparable<ElementId> {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId => new ElementId(-1);
        public override bool Equals(object obj) => obj is ElementId o && o.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
        public int CompareTo(ElementId other) => other is null ? 1 : IntegerValue.CompareTo(other.IntegerValue);
    }

    public class Reference {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; }
        public ElementId LinkedElementId => ElementId.InvalidElementId;
    }

    public class ReferenceArray : IEnumerable {
        internal readonly List<Reference> m_items = new List<Reference>();
        public ReferenceArray() { }
        public void Append(Reference reference) => m_items.Add(reference);
        public int Size => m_items.Count;
        public bool IsEmpty => m_items.Count == 0;
        public Reference get_Item(int index) => m_items[index];
        public void Clear() => m_items.Clear();
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public enum GraphicsStyleType { Projection, Cut }

    public enum BuiltInCategory {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_Lines = -2000051,
        OST_IOSModelGroups = -2000095,
        OST_GenericModel = -2000151,
        OST_Levels = -2000240,
        OST_Dimensions = -2000260,
        OST_Views = -2000279,
        OST_TextNotes = -2000300,
        OST_FloorOpening = -2000898,
        OST_SWallRectOpening = -2000999,
        OST_DetailComponents = -2002000,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_RvtLinks = -2001352,
        OST_GenericModelTags = -2005020,
    }

    public class Category {
        internal Document m_doc;
        internal ElementId m_id;
        internal string m_name;
        internal Category m_parent;
        internal BuiltInCategory m_bic = BuiltInCategory.INVALID;
        internal List<Category> m_subs = new List<Category>();
        internal Color m_lineColor = new Color(0, 0, 0);
        internal int m_projectionWeight = 1, m_cutWeight = 1;
        internal ElementId m_projectionStyle = ElementId.InvalidElementId, m_cutStyle = ElementId.InvalidElementId;

        internal Category(Document doc, ElementId id, string name, Category parent, BuiltInCategory bic) {
            m_doc = doc; m_id = id; m_name = name; m_parent = parent; m_bic = bic;
        }

        public ElementId Id => m_id;
        public string Name => m_name;
        public Category Parent => m_parent;
        public BuiltInCategory BuiltInCategory => m_bic;
        public CategoryNameMap SubCategories => new CategoryNameMap(m_subs);
        public Color LineColor {
            get => m_lineColor;
            set { m_doc.CheckModifiable(); m_lineColor = value; }
        }
        public int? GetLineWeight(GraphicsStyleType type) => type == GraphicsStyleType.Projection ? m_projectionWeight : m_cutWeight;
        public void SetLineWeight(int lineWeight, GraphicsStyleType type) {
            m_doc.CheckModifiable();
            if (lineWeight < 1 || lineWeight > 16) throw new RevitArgumentException("The line weight must be from 1 to 16.");
            if (type == GraphicsStyleType.Projection) m_projectionWeight = lineWeight; else m_cutWeight = lineWeight;
        }
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType type) =>
            m_doc.GetElement(type == GraphicsStyleType.Projection ? m_projectionStyle : m_cutStyle) as GraphicsStyle;
        public static Category GetCategory(Document doc, BuiltInCategory categoryId) => doc.Settings.Categories.get_Item(categoryId);
    }

    public class CategoryNameMap : IEnumerable<Category> {
        private readonly List<Category> m_items;
        internal CategoryNameMap(List<Category> items) { m_items = items.ToList(); }
        public bool Contains(string name) => m_items.Any(c => c.Name == name);
        public Category get_Item(string name) => m_items.FirstOrDefault(c => c.Name == name);
        public int Size => m_items.Count;
        public IEnumerator<Category> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Categories : IEnumerable<Category> {
        private readonly Document m_doc;
        internal readonly List<Category> m_top = new List<Category>();

        internal Categories(Document doc) {
            m_doc = doc;
            foreach (var (bic, name) in new[] {
                (BuiltInCategory.OST_GenericModel, "常规模型"), (BuiltInCategory.OST_Levels, "标高"), (BuiltInCategory.OST_Walls, "墙"),
                (BuiltInCategory.OST_Floors, "楼板"), (BuiltInCategory.OST_StructuralColumns, "结构柱"),
                (BuiltInCategory.OST_StructuralFraming, "结构框架"), (BuiltInCategory.OST_Lines, "线"),
                (BuiltInCategory.OST_DetailComponents, "详图项目"), (BuiltInCategory.OST_Dimensions, "尺寸标注"),
                (BuiltInCategory.OST_TextNotes, "文字注释"), (BuiltInCategory.OST_GenericModelTags, "常规模型标记"),
                (BuiltInCategory.OST_FloorOpening, "楼板洞口"), (BuiltInCategory.OST_SWallRectOpening, "矩形直墙洞口"),
                (BuiltInCategory.OST_Views, "视图"), (BuiltInCategory.OST_RvtLinks, "RVT 链接"), (BuiltInCategory.OST_IOSModelGroups, "模型组") }) {
                m_top.Add(new Category(doc, new ElementId((int)bic), name, null, bic));
            }
        }

        public Category get_Item(BuiltInCategory categoryId) => m_top.FirstOrDefault(c => c.BuiltInCategory == categoryId);
        public Category get_Item(string name) => m_top.FirstOrDefault(c => c.Name == name);

        /// <summary>A subcategory of parent with its projection and cut GraphicsStyle elements.</summary>
        public Category NewSubcategory(Category parentCategory, string name) {
            m_doc.CheckModifiable();
            if (parentCategory == null || !m_top.Contains(parentCategory)) throw new RevitArgumentException("The parent is not a top-level category of this document.");
            if (string.IsNullOrEmpty(name) || parentCategory.m_subs.Any(c => c.Name == name)) throw new RevitArgumentException("The subcategory name is empty or already used.");
            Category sub = new Category(m_doc, new ElementId(m_doc.m_nextId++), name, parentCategory, BuiltInCategory.INVALID) {
                m_lineColor = parentCategory.m_lineColor, m_projectionWeight = parentCategory.m_projectionWeight, m_cutWeight = parentCategory.m_cutWeight
            };
            parentCategory.m_subs.Add(sub);
            sub.m_projectionStyle = m_doc.Add(new GraphicsStyle(sub, GraphicsStyleType.Projection)).Id;
            sub.m_cutStyle = m_doc.Add(new GraphicsStyle(sub, GraphicsStyleType.Cut)).Id;
            return sub;
        }

        public IEnumerator<Category> GetEnumerator() => m_top.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Settings {
        internal Settings(Document doc) { Categories = new Categories(doc); }
        public Categories Categories { get; }
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public class Definition {
        internal Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public class Parameter {
        internal Element m_owner;
        internal Definition m_definition;
        internal StorageType m_type;
        internal object m_value;

        internal Parameter(Element owner, string name, StorageType type, object value) {
            m_owner = owner; m_definition = new Definition(name); m_type = type; m_value = value;
        }

        public Definition Definition => m_definition;
        public StorageType StorageType => m_type;
        public bool IsReadOnly => false;
        public bool HasValue => m_value != null;
        public double AsDouble() => m_value is double d ? d : 0;
        public int AsInteger() => m_value is int i ? i : 0;
        public string AsString() => m_type == StorageType.String ? (string)m_value : null;
        public ElementId AsElementId() => m_value as ElementId ?? ElementId.InvalidElementId;

        public string AsValueString() {
            switch (m_type) {
                case StorageType.Double: return (AsDouble() * 304.8).ToString("0.##", CultureInfo.InvariantCulture);
                case StorageType.Integer: return AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.String: return AsString();
                case StorageType.ElementId: return m_owner.Document.GetElement(AsElementId())?.Name ?? "";
                default: return null;
            }
        }

        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(int value) => SetValue(StorageType.Integer, value);
        public bool Set(string value) => SetValue(StorageType.String, value);
        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        private bool SetValue(StorageType type, object value) {
            m_owner.Document.CheckModifiable();
            if (type != m_type) return false;
            m_value = value;
            return true;
        }
    }

    /// <summary>The parameters of an element.</summary>
    public class ParameterSet : IEnumerable<Parameter> {
        private readonly List<Parameter> m_items;
        internal ParameterSet(List<Parameter> items) { m_items = items.ToList(); }
        public int Size => m_items.Count;
        public bool IsEmpty => m_items.Count == 0;
        public IEnumerator<Parameter> GetEnumerator() => m_items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, ViewDepthPlane }

    public class PlanViewRange {
        private readonly double[] m_offsets = { 2300 / 304.8, 1200 / 304.8, 0, 0 };
        private readonly ElementId m_levelId;
        internal PlanViewRange(ElementId levelId) { m_levelId = levelId; }
        public double GetOffset(PlanViewPlane plane) => m_offsets[(int)plane];
        public void SetOffset(PlanViewPlane plane, double offset) => m_offsets[(int)plane] = offset;
        public ElementId GetLevelId(PlanViewPlane plane) => m_levelId;
        internal PlanViewRange Copy() {
            PlanViewRange r = new PlanViewRange(m_levelId);
            m_offsets.CopyTo(r.m_offsets, 0);
            return r;
        }
    }

    public class OverrideGraphicSettings {
        public OverrideGraphicSettings() { }
        public ElementId ProjectionLinePatternId { get; private set; } = ElementId.InvalidElementId;
        public OverrideGraphicSettings SetProjectionLinePatternId(ElementId linePatternId) {
            ProjectionLinePatternId = linePatternId;
            return this;
        }
        internal OverrideGraphicSettings Copy() => new OverrideGraphicSettings { ProjectionLinePatternId = ProjectionLinePatternId };
    }

    public enum ViewType { FloorPlan, CeilingPlan, ThreeD, Section, Elevation, DrawingSheet, Legend, Schedule, Detail, EngineeringPlan }
    public enum TagMode { TM_ADDBY_CATEGORY, TM_ADDBY_MULTICATEGORY, TM_ADDBY_MATERIAL }
    public enum TagOrientation { Horizontal, Vertical, AnyModelDirection }
    public enum ElementTypeGroup { TextNoteType, FilledRegionType, LinearDimensionType }

    public class WorksetId {
        public WorksetId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public static WorksetId InvalidWorksetId => new WorksetId(-1);
        public override bool Equals(object obj) => obj is WorksetId o && o.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(WorksetId a, WorksetId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(WorksetId a, WorksetId b) => !(a == b);
        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
    }

    public enum WorksetKind { OtherWorkset, UserWorkset, FamilyWorkset, StandardWorkset, ViewWorkset }

    public class Workset {
        internal Workset(WorksetId id, string name) { Id = id; Name = name; }
        public WorksetId Id { get; }
        public string Name { get; }
        public bool IsEditable { get; internal set; } = true;
        public WorksetKind Kind => WorksetKind.UserWorkset;
    }

    public class WorksetTable {
        internal List<Workset> m_worksets = new List<Workset>();
        internal WorksetId m_active = WorksetId.InvalidWorksetId;
        internal WorksetTable() { }
        public WorksetId GetActiveWorksetId() => m_active;
        public Workset GetWorkset(WorksetId id) => m_worksets.FirstOrDefault(w => w.Id == id);
        public void SetActiveWorksetId(WorksetId id) {
            if (GetWorkset(id) == null) throw new RevitArgumentException("The workset does not exist in this document.");
            m_active = id;
        }
        /// <summary>Stand-in only: makes a workset editable or not (in Revit, by borrowing it from the central model).</summary>
        public void SetEditable(WorksetId id, bool editable) {
            Workset w = GetWorkset(id) ?? throw new RevitArgumentException("The workset does not exist in this document.");
            w.IsEditable = editable;
        }
    }
}
