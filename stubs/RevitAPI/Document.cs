// Stand-in for Revit's API (RevitAPI.dll): not the real library. The document (its element store, ids, deletion,
// worksets and saving) and the creation methods of doc.Create.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB.Structure;
using Application = Autodesk.Revit.ApplicationServices.Application;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB {
    public class Document {
        internal SortedDictionary<int, Element> m_elements = new SortedDictionary<int, Element>();
        internal int m_nextId = 1;
        internal bool m_modified;
        internal Application m_application = new Application();
        internal Transaction m_transaction;
        internal readonly List<TransactionGroup> m_groups = new List<TransactionGroup>();
        internal readonly WorksetTable m_worksets = new WorksetTable();
        private readonly string m_guid;
        private ElementId m_activeViewId = ElementId.InvalidElementId;

        /// <summary>An empty document with the built-in categories. Its UniqueIds derive from the title.</summary>
        public Document(string title) {
            Title = title;
            using (MD5 md5 = MD5.Create()) {
                m_guid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(title ?? ""))).ToString();
            }
            Settings = new Settings(this);
            Create = new Creation.Document(this);
        }

        public string Title { get; }
        public bool IsModified => m_modified;
        public bool IsModifiable => m_transaction != null;
        public View ActiveView => GetElement(m_activeViewId) as View;
        public Settings Settings { get; }
        public Creation.Document Create { get; }

        public Element GetElement(ElementId id) =>
            id != null && m_elements.TryGetValue(id.IntegerValue, out Element e) ? e : null;

        public Element GetElement(string uniqueId) {
            if (uniqueId == null || uniqueId.Length != m_guid.Length + 9 || !uniqueId.StartsWith(m_guid + "-", StringComparison.OrdinalIgnoreCase)) return null;
            return int.TryParse(uniqueId.Substring(m_guid.Length + 1), System.Globalization.NumberStyles.HexNumber, null, out int id)
                ? GetElement(new ElementId(id)) : null;
        }

        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        /// <summary>Deletes the elements and what depends on them (hosted instances and openings, a view's own
        /// elements, tags and dimensions of deleted elements, types' instances, a group's members, and groups left
        /// empty). Returns every deleted id.</summary>
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds) {
            CheckModifiable();
            HashSet<ElementId> deleted = new HashSet<ElementId>();
            foreach (ElementId id in elementIds) {
                if (GetElement(id) == null) throw new RevitArgumentException("The element " + id + " is not in the document.");
                deleted.Add(id);
            }
            for (bool grown = true; grown;) {
                grown = false;
                foreach (Element e in Elements) {
                    if (deleted.Contains(e.Id)) {
                        if (e is Group g) foreach (ElementId m in g.GetMemberIds()) grown |= deleted.Add(m);
                    } else if (e.DeletedWith(deleted)) {
                        grown |= deleted.Add(e.Id);
                    }
                }
            }
            foreach (ElementId id in deleted) m_elements.Remove(id.IntegerValue);
            return deleted.OrderBy(id => id.IntegerValue).ToList();
        }

        public WorksetTable GetWorksetTable() => m_worksets;

        /// <summary>Stand-in only: makes the document workshared with these user worksets, the first one active.
        /// The elements already in it go to the first workset.</summary>
        public IList<WorksetId> MakeWorkshared(params string[] worksetNames) {
            if (m_worksets.m_worksets.Count > 0) throw new RevitInvalidOperationException("The document is already workshared.");
            if (worksetNames == null || worksetNames.Length == 0) throw new RevitArgumentException("At least one workset is needed.");
            // Only the number of names is used, and the worksets carry no names, unlike Revit,
            // where each workset has its name.
            for (int i = 0; i < worksetNames.Length; i++) m_worksets.m_worksets.Add(new Workset(new WorksetId(i + 1)));
            m_worksets.m_active = m_worksets.m_worksets[0].Id;
            foreach (Element e in Elements) e.m_worksetId = m_worksets.m_active;
            return m_worksets.m_worksets.Select(w => w.Id).ToList();
        }

        /// <summary>Clears IsModified. Nothing is written.</summary>
        public void Save() {
            // This succeeds whenever no transaction or group is open, even for a document never
            // written to a file, unlike Revit, whose Save throws for a document that has no file
            // yet.
            if (m_transaction != null || m_groups.Count > 0) throw new RevitInvalidOperationException("The document cannot be saved while a transaction is open.");
            m_modified = false;
        }

        /// <summary>
        /// The argument is ignored, and the result is simply the lowest-id TextNoteType, because
        /// Elements is ordered by id. Revit instead returns the type the document has set as the
        /// default for the group.
        /// </summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId) =>
            Elements.FirstOrDefault(e => e is TextNoteType)?.Id ?? ElementId.InvalidElementId;

        public FailureMessageKey PostFailure(FailureMessage message) {
            if (m_transaction == null) throw new RevitInvalidOperationException("Failures can be posted only in an open transaction.");
            m_transaction.m_failures.Add(message);
            // Every call returns a new, empty key that identifies no message, unlike Revit, whose
            // key identifies the posted failure, for example for UnpostFailure.
            return new FailureMessageKey();
        }

        internal IEnumerable<Element> Elements => m_elements.Values.ToList();
        internal bool Contains(Element e) => m_elements.TryGetValue(e.Id.IntegerValue, out Element x) && x == e;
        internal string UniqueIdOf(ElementId id) => m_guid + "-" + id.IntegerValue.ToString("x8");
        internal void SetActiveView(View view) => m_activeViewId = view?.Id ?? ElementId.InvalidElementId;

        internal void CheckModifiable() {
            if (m_transaction == null) throw new RevitInvalidOperationException("Modification of the document is forbidden: no transaction is open.");
        }

        /// <summary>Gives the element its id (and the active workset) and stores it; needs an open transaction.</summary>
        internal T Add<T>(T e) where T : Element {
            CheckModifiable();
            e.m_id = new ElementId(m_nextId++);
            e.m_worksetId = m_worksets.m_active;
            m_elements.Add(e.Id.IntegerValue, e);
            // The first view ever added becomes ActiveView, unlike Revit, where creating a view
            // does not make it active.
            if (e is View v && ActiveView == null) SetActiveView(v);
            return e;
        }

        private IEnumerable<Category> AllCategories() {
            IEnumerable<Category> Walk(Category c) => new[] { c }.Concat(c.m_subs.SelectMany(Walk));
            return Settings.Categories.m_top.SelectMany(Walk).ToList();
        }

        /// <summary>The whole mutable state: which elements exist, and every field of every element, parameter,
        /// category and of the workset table.</summary>
        internal State Capture() {
            State s = new State { Elements = new SortedDictionary<int, Element>(m_elements), NextId = m_nextId, Modified = m_modified };
            IEnumerable<object> objects = m_elements.Values.SelectMany(e => new object[] { e }.Concat(e.m_params))
                .Concat(AllCategories()).Append(m_worksets);
            foreach (object o in objects) s.Objects.Add((o, Snapshot.Take(o)));
            return s;
        }

        internal void Restore(State s) {
            m_elements = new SortedDictionary<int, Element>(s.Elements);
            m_nextId = s.NextId;
            m_modified = s.Modified;
            foreach (var (o, values) in s.Objects) Snapshot.Put(o, values);
        }

        internal class State {
            public SortedDictionary<int, Element> Elements;
            public int NextId;
            public bool Modified;
            public readonly List<(object, object[])> Objects = new List<(object, object[])>();
        }
    }
}

namespace Autodesk.Revit.Creation {
    using Autodesk.Revit.DB;

    public class Document {
        private readonly DB.Document m_doc;
        internal Document(DB.Document doc) { m_doc = doc; }

        /// <summary>An instance of the (active) symbol with copies of its parameters; in a wall it faces the wall's
        /// normal.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType) {
            // structuralType is never read here, unlike Revit, where it makes the instance a beam,
            // brace, column or footing, or non-structural.
            m_doc.CheckModifiable();
            if (symbol == null || symbol.Document != m_doc || location == null) throw new RevitArgumentException("The symbol or the location is not valid.");
            if (!symbol.IsActive) throw new RevitArgumentException("The symbol is not active.");
            if (host != null && host.Document != m_doc) throw new RevitArgumentException("The host is not in this document.");
            FamilyInstance fi = new FamilyInstance(symbol, symbol.Name) {
                m_point = location, m_typeId = symbol.Id,
                m_hostId = host?.Id ?? ElementId.InvalidElementId, m_levelId = level?.Id ?? host?.LevelId ?? ElementId.InvalidElementId
            };
            if (host is Wall wall) {
                XYZ d = wall.m_curve.GetEndPoint(1) - wall.m_curve.GetEndPoint(0);
                fi.m_rotation = Math.Atan2(d.Y, d.X);
            }
            foreach (Parameter p in symbol.m_params) fi.AddParameter(p.m_name, p.m_type, p.m_value);
            foreach (string builtIn in new[] { "注释", "标记" }) {
                if (fi.LookupParameter(builtIn) == null) fi.AddParameter(builtIn, StorageType.String, "");
            }
            return m_doc.Add(fi);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) =>
            NewFamilyInstance(location, symbol, null, level, structuralType);

        public Opening NewOpening(Element hostElement, CurveArray profile, bool bPerpendicularFace) {
            // bPerpendicularFace is never read, and only floors are accepted as hosts, unlike
            // Revit, where the flag chooses between a cut perpendicular to the face and a vertical
            // one.
            m_doc.CheckModifiable();
            if (!(hostElement is Floor) || hostElement.Document != m_doc) throw new RevitArgumentException("The host must be a floor of this document.");
            if (profile == null || profile.IsEmpty) throw new RevitArgumentException("The profile is empty.");
            return m_doc.Add(new Opening(hostElement, profile.m_curves));
        }

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve) {
            m_doc.CheckModifiable();
            // Only Line is accepted, unlike Revit, which also takes other bounded curves such as
            // arcs for a detail curve.
            if (view == null || view.Document != m_doc || !(geometryCurve is Line)) throw new RevitArgumentException("A detail line needs a view of this document and a line.");
            DetailLine line = new DetailLine(m_doc, geometryCurve) { m_ownerViewId = view.Id };
            return m_doc.Add(line);
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references) {
            m_doc.CheckModifiable();
            if (view == null || view.Document != m_doc || line == null) throw new RevitArgumentException("A dimension needs a view of this document and a line.");
            if (references == null || references.Size < 2 || references.m_items.Any(r => m_doc.GetElement(r.ElementId) == null))
                throw new RevitArgumentException("A dimension needs at least two references to elements of this document.");
            return m_doc.Add(new Dimension(view, line, references.m_items.Select(r => r.ElementId)));
        }

        public Group NewGroup(ICollection<ElementId> elementIds) {
            m_doc.CheckModifiable();
            if (elementIds == null || elementIds.Count == 0 || elementIds.Any(id => m_doc.GetElement(id) == null))
                throw new RevitArgumentException("A group needs elements of this document.");
            int n = m_doc.Elements.OfType<Group>().Count() + 1;
            return m_doc.Add(new Group(m_doc, elementIds, "组 " + n));
        }
    }
}
