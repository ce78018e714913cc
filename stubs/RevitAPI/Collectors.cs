// Stand-in for Revit's API (RevitAPI.dll): not the real library. Element filters and FilteredElementCollector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RevitArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB {
    public abstract class ElementFilter {
        internal abstract bool Passes(Element e);
    }

    public class ElementCategoryFilter : ElementFilter {
        private readonly BuiltInCategory m_category;
        public ElementCategoryFilter(BuiltInCategory category) { m_category = category; }
        internal override bool Passes(Element e) => e.Category?.Id.IntegerValue == (int)m_category;
    }

    /// <summary>Matches the type or a subclass.</summary>
    public class ElementClassFilter : ElementFilter {
        private readonly Type m_type;
        private readonly bool m_inverted;
        public ElementClassFilter(Type type, bool inverted) { m_type = type; m_inverted = inverted; }
        internal override bool Passes(Element e) => m_type.IsInstanceOfType(e) != m_inverted;
    }

    public class ElementIsElementTypeFilter : ElementFilter {
        private readonly bool m_inverted;
        public ElementIsElementTypeFilter(bool inverted) { m_inverted = inverted; }
        internal override bool Passes(Element e) => (e is ElementType) != m_inverted;
    }

    public class LogicalOrFilter : ElementFilter {
        private readonly ElementFilter m_a, m_b;
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) { m_a = filter1; m_b = filter2; }
        internal override bool Passes(Element e) => m_a.Passes(e) || m_b.Passes(e);
    }

    /// <summary>The document's elements, or one view's, narrowed by the filters; in id order.</summary>
    public class FilteredElementCollector : IEnumerable<Element> {
        private readonly Document m_doc;
        private readonly View m_view;
        private readonly List<ElementFilter> m_filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document) { m_doc = document; }

        /// <summary>The view's own elements and the model elements visible in it (for a plan, those whose box
        /// overlaps the view range's height).</summary>
        public FilteredElementCollector(Document document, ElementId viewId) {
            m_doc = document;
            m_view = document.GetElement(viewId) as View ?? throw new RevitArgumentException("The id is not a view of this document.");
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));
        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type, false));
        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementIsElementTypeFilter(true));
        public FilteredElementCollector WherePasses(ElementFilter filter) {
            m_filters.Add(filter);
            return this;
        }

        public IList<Element> ToElements() => this.ToList();
        public Element FirstElement() => this.FirstOrDefault();
        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;

        /// <summary>
        /// Nothing here stops iteration when no filter has been added, so such a collector yields
        /// every element of the document or view, unlike Revit, which throws an
        /// InvalidOperationException when a collector with no filter applied is iterated.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() =>
            m_doc.Elements.Where(e => (m_view == null || InView(e)) && m_filters.All(f => f.Passes(e))).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private bool InView(Element e) {
            if (e.ViewSpecific) return e.OwnerViewId == m_view.Id;
            BoundingBoxXYZ box = e.Box();
            if (box == null) return false;
            if (!(m_view is ViewPlan plan) || plan.GenLevel == null) return true;
            PlanViewRange range = plan.m_range;
            double level = plan.GenLevel.Elevation;
            return box.Max.Z >= level + range.GetOffset(PlanViewPlane.BottomClipPlane) - 1e-6
                && box.Min.Z <= level + range.GetOffset(PlanViewPlane.TopClipPlane) + 1e-6;
        }
    }
}
