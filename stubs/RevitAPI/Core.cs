// Stand-in for Revit's API (RevitAPI.dll): not the real library. Attributes, exceptions, the application, ids,
// references, categories, parameters, view settings and worksets.
using System;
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
        public RegenerationAttribute(RegenerationOption option) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute {
        public TransactionAttribute(TransactionMode mode) { }
    }
}

namespace Autodesk.Revit.Exceptions {
    public class OperationCanceledException : Exception {
        internal OperationCanceledException() : base("The user aborted the pick operation.") { }
    }

    public class ArgumentException : Exception {
        internal ArgumentException(string message) : base(message) { }
    }

    public class InvalidOperationException : Exception {
        internal InvalidOperationException(string message) : base(message) { }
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
    public class ElementId {
        /// <summary>
        /// The constructor is internal in this stub, so code outside it cannot make an ElementId
        /// from an integer, unlike Revit, whose ElementId has a public constructor.
        /// </summary>
        internal ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public static ElementId InvalidElementId => new ElementId(-1);
        public override bool Equals(object obj) => obj is ElementId o && o.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
    }

    public class Reference {
        public Reference(Element element) { ElementId = element.Id; }
        internal ElementId ElementId { get; }
    }

    public class ReferenceArray {
        internal readonly List<Reference> m_items = new List<Reference>();
        public ReferenceArray() { }
        public void Append(Reference reference) => m_items.Add(reference);
        public int Size => m_items.Count;
        public bool IsEmpty => m_items.Count == 0;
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
        internal BuiltInCategory m_bic = BuiltInCategory.INVALID;
        internal List<Category> m_subs = new List<Category>();
        internal ElementId m_projectionStyle = ElementId.InvalidElementId, m_cutStyle = ElementId.InvalidElementId;

        internal Category(Document doc, ElementId id, string name, BuiltInCategory bic) {
            m_doc = doc; m_id = id; m_name = name; m_bic = bic;
        }

        public ElementId Id => m_id;
        /// <summary>
        /// Name is internal in this stub, so code outside it cannot read a category's name, unlike
        /// Revit, where Category.Name is public.
        /// </summary>
        internal string Name => m_name;
        internal BuiltInCategory BuiltInCategory => m_bic;
        public CategoryNameMap SubCategories => new CategoryNameMap(m_subs);
        /// <summary>
        /// The property has only a setter, and the setter only checks that a transaction is open,
        /// so the color is dropped and can never be read back, unlike Revit, which stores the line
        /// color and returns it from the getter.
        /// </summary>
        public Color LineColor {
            set => m_doc.CheckModifiable();
        }
        /// <summary>
        /// Both arguments are ignored once the transaction check passes, unlike Revit, which stores
        /// the weight so that GetLineWeight returns it.
        /// </summary>
        public void SetLineWeight(int lineWeight, GraphicsStyleType type) => m_doc.CheckModifiable();
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType type) =>
            m_doc.GetElement(type == GraphicsStyleType.Projection ? m_projectionStyle : m_cutStyle) as GraphicsStyle;
    }

    public class CategoryNameMap {
        private readonly List<Category> m_items;
        internal CategoryNameMap(List<Category> items) { m_items = items.ToList(); }
        public bool Contains(string name) => m_items.Any(c => c.Name == name);
        public Category get_Item(string name) => m_items.FirstOrDefault(c => c.Name == name);
    }

    public class Categories {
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
                (BuiltInCategory.OST_FloorOpening, "楼板洞口"),
                (BuiltInCategory.OST_Views, "视图"), (BuiltInCategory.OST_RvtLinks, "RVT 链接"), (BuiltInCategory.OST_IOSModelGroups, "模型组") }) {
                m_top.Add(new Category(doc, new ElementId((int)bic), name, bic));
            }
        }

        public Category get_Item(BuiltInCategory categoryId) => m_top.FirstOrDefault(c => c.BuiltInCategory == categoryId);

        /// <summary>A subcategory of parent with its projection and cut GraphicsStyle elements.</summary>
        public Category NewSubcategory(Category parentCategory, string name) {
            m_doc.CheckModifiable();
            if (parentCategory == null || !m_top.Contains(parentCategory)) throw new RevitArgumentException("The parent is not a top-level category of this document.");
            if (string.IsNullOrEmpty(name) || parentCategory.m_subs.Any(c => c.Name == name)) throw new RevitArgumentException("The subcategory name is empty or already used.");
            Category sub = new Category(m_doc, new ElementId(m_doc.m_nextId++), name, BuiltInCategory.INVALID);
            parentCategory.m_subs.Add(sub);
            sub.m_projectionStyle = m_doc.Add(new GraphicsStyle(sub)).Id;
            sub.m_cutStyle = m_doc.Add(new GraphicsStyle(sub)).Id;
            return sub;
        }
    }

    public class Settings {
        internal Settings(Document doc) { Categories = new Categories(doc); }
        public Categories Categories { get; }
    }

    internal enum StorageType { Double, String }

    public class Parameter {
        internal Element m_owner;
        internal string m_name;
        internal StorageType m_type;
        internal object m_value;

        internal Parameter(Element owner, string name, StorageType type, object value) {
            m_owner = owner; m_name = name; m_type = type; m_value = value;
        }

        public double AsDouble() => m_value is double d ? d : 0;
        public string AsString() => m_type == StorageType.String ? (string)m_value : null;

        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(string value) => SetValue(StorageType.String, value);

        private bool SetValue(StorageType type, object value) {
            m_owner.Document.CheckModifiable();
            if (type != m_type) return false;
            m_value = value;
            return true;
        }
    }

    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, ViewDepthPlane }

    public class PlanViewRange {
        /// <summary>
        /// The offsets are fixed in this stub: 2300 mm top, 1200 mm cut, and 0 for bottom and view
        /// depth, all divided by 304.8 to give feet. This class has no SetOffset, unlike Revit,
        /// where each view keeps its own range and SetOffset changes it.
        /// </summary>
        private readonly double[] m_offsets = { 2300 / 304.8, 1200 / 304.8, 0, 0 };
        internal PlanViewRange() { }
        public double GetOffset(PlanViewPlane plane) => m_offsets[(int)plane];
    }

    public class OverrideGraphicSettings {
        public OverrideGraphicSettings() { }
        internal ElementId ProjectionLinePatternId { get; private set; } = ElementId.InvalidElementId;
        public OverrideGraphicSettings SetProjectionLinePatternId(ElementId linePatternId) {
            ProjectionLinePatternId = linePatternId;
            return this;
        }
        internal OverrideGraphicSettings Copy() => new OverrideGraphicSettings { ProjectionLinePatternId = ProjectionLinePatternId };
    }

    public enum TagMode { TM_ADDBY_CATEGORY, TM_ADDBY_MULTICATEGORY, TM_ADDBY_MATERIAL }
    public enum TagOrientation { Horizontal, Vertical, AnyModelDirection }
    public enum ElementTypeGroup { TextNoteType }

    public class WorksetId {
        internal WorksetId(int id) { IntegerValue = id; }
        internal int IntegerValue { get; }
        internal static WorksetId InvalidWorksetId => new WorksetId(-1);
        public override bool Equals(object obj) => obj is WorksetId o && o.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(WorksetId a, WorksetId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(WorksetId a, WorksetId b) => !(a == b);
        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
    }

    public class Workset {
        internal Workset(WorksetId id) { Id = id; }
        internal WorksetId Id { get; }
        public bool IsEditable { get; internal set; } = true;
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
