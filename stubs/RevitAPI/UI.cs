// Stand-in for Revit's UI API (RevitAPIUI.dll): not the real library. Commands, the UI document and view, the
// selection and its picks. A pick takes its input from PickInput (the host window or a test) and pumps window
// messages while it waits; Esc (PickInput.Escape, or user32's key state) cancels it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;
using RevitInvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.UI {
    public enum Result { Succeeded, Failed, Cancelled }

    public interface IExternalCommand {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData {
        /// <summary>Stand-in only (Revit makes it): the data a command runs with.</summary>
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public class UIApplication {
        /// <summary>Stand-in only: the session with its active document, which becomes the application's document
        /// (its FailuresProcessing handlers then see the document's transactions).</summary>
        public UIApplication(RevitApplication application, UIDocument activeUIDocument) {
            Application = application;
            ActiveUIDocument = activeUIDocument;
            activeUIDocument.Document.m_application = application;
        }
        public UIDocument ActiveUIDocument { get; }
        public RevitApplication Application { get; }
    }

    public class UIDocument {
        private readonly Dictionary<ElementId, UIView> m_views = new Dictionary<ElementId, UIView>();

        public UIDocument(Document document) {
            Document = document;
            Selection = new Selection.Selection(this);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        /// <summary>The document's active view; it cannot change while a transaction is open.</summary>
        public View ActiveView {
            get => Document.ActiveView;
            set {
                if (Document.IsModifiable) throw new RevitInvalidOperationException("The active view cannot change while a transaction is open.");
                if (value == null || value.Document != Document || !value.IsValidObject) throw new Autodesk.Revit.Exceptions.ArgumentException("The view is not a view of this document.");
                Document.SetActiveView(value);
            }
        }
        public void RefreshActiveView() { }
        public IList<UIView> GetOpenUIViews() {
            View v = ActiveView;
            if (v == null) return new List<UIView>();
            if (!m_views.TryGetValue(v.Id, out UIView ui)) m_views[v.Id] = ui = new UIView(v);
            return new List<UIView> { ui };
        }
    }

    public class UIView {
        private IList<XYZ> m_corners;
        internal UIView(View view) {
            ViewId = view.Id;
            BoundingBoxXYZ crop = view.CropBox;
            m_corners = new List<XYZ> { crop.Min, crop.Max };
        }
        public ElementId ViewId { get; }
        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2) => m_corners = new List<XYZ> { viewCorner1, viewCorner2 };
    }

    public class ElementSet {
        public ElementSet() { }
    }
}

namespace Autodesk.Revit.UI.Events {
    /// <summary>Placeholder so that the namespace exists.</summary>
    internal static class Placeholder { }
}

namespace Autodesk.Revit.UI.Selection {
    using Autodesk.Revit.UI;

    public interface ISelectionFilter {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public enum PickBoxStyle { Crossing, Enclosing, Directional }

    public class PickedBox {
        internal PickedBox(XYZ min, XYZ max) { Min = min; Max = max; }
        /// <summary>The first corner as the user gave it (it may be larger than Max).</summary>
        public XYZ Min { get; }
        public XYZ Max { get; }
    }

    public class Selection {
        private readonly UIDocument m_uiDoc;
        private List<ElementId> m_ids = new List<ElementId>();
        internal Selection(UIDocument uiDoc) { m_uiDoc = uiDoc; }

        public void SetElementIds(ICollection<ElementId> elementIds) => m_ids = elementIds.ToList();

        public PickedBox PickBox(PickBoxStyle style, string statusPrompt) {
            XYZ[] r = PickInput.WaitFor(statusPrompt, true);
            return new PickedBox(AtLevel(r[0]), AtLevel(r[1]));
        }

        public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);

        /// <summary>The active view's elements whose box lies inside the rectangle in plan and that pass the filter.</summary>
        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt) {
            XYZ[] r = PickInput.WaitFor(statusPrompt, true);
            View view = m_uiDoc.ActiveView ?? throw new RevitInvalidOperationException("There is no active view.");
            double x0 = Math.Min(r[0].X, r[1].X), x1 = Math.Max(r[0].X, r[1].X), y0 = Math.Min(r[0].Y, r[1].Y), y1 = Math.Max(r[0].Y, r[1].Y);
            return new FilteredElementCollector(m_uiDoc.Document, view.Id).Where(e => {
                BoundingBoxXYZ b = e.get_BoundingBox(view);
                return b != null && b.Min.X >= x0 - 1e-9 && b.Max.X <= x1 + 1e-9 && b.Min.Y >= y0 - 1e-9 && b.Max.Y <= y1 + 1e-9
                    && (selectionFilter == null || selectionFilter.AllowElement(e));
            }).ToList();
        }

        public XYZ PickPoint(string statusPrompt) => AtLevel(PickInput.WaitFor(statusPrompt, false)[0]);

        private XYZ AtLevel(XYZ p) => new XYZ(p.X, p.Y, m_uiDoc.ActiveView?.GenLevel?.Elevation ?? 0);
    }

    /// <summary>Stand-in only: the user's input to picks (plan coordinates in feet), from the host window or a test.
    /// Thread-safe; input queued before a pick starts is taken by it.</summary>
    public static class PickInput {
        private static readonly object s_gate = new object();
        private static readonly Queue<XYZ[]> s_rectangles = new Queue<XYZ[]>();
        private static readonly Queue<XYZ> s_points = new Queue<XYZ>();
        private static int s_escapes;
        private static string s_prompt;
        private static bool s_noUser32;

        public static event EventHandler PromptChanged;

        /// <summary>The prompt of the pick that waits, or null.</summary>
        public static string Prompt {
            get { lock (s_gate) return s_prompt; }
        }

        /// <summary>Two corners of a rectangle, for PickBox and PickElementsByRectangle.</summary>
        public static void Rectangle(XYZ a, XYZ b) {
            lock (s_gate) s_rectangles.Enqueue(new[] { a, b });
        }

        /// <summary>A point, for PickPoint.</summary>
        public static void Point(XYZ p) {
            lock (s_gate) s_points.Enqueue(p);
        }

        /// <summary>Esc: cancels one pick (the one waiting, or the next).</summary>
        public static void Escape() {
            lock (s_gate) s_escapes++;
        }

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        private static bool EscPressed() {
            if (s_noUser32) return false;
            try {
                return (GetAsyncKeyState(0x1B) & 0x8001) != 0;
            } catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException) {
                s_noUser32 = true;
                return false;
            }
        }

        private static void SetPrompt(string prompt) {
            lock (s_gate) s_prompt = prompt;
            PromptChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Waits for a rectangle (two corners) or a point (one), pumping window messages.</summary>
        internal static XYZ[] WaitFor(string prompt, bool rectangle) {
            SetPrompt(prompt ?? "");
            try {
                EscPressed();
                while (true) {
                    lock (s_gate) {
                        if (rectangle && s_rectangles.Count > 0) return s_rectangles.Dequeue();
                        if (!rectangle && s_points.Count > 0) return new[] { s_points.Dequeue() };
                        if (s_escapes > 0) {
                            s_escapes--;
                            throw new Autodesk.Revit.Exceptions.OperationCanceledException();
                        }
                    }
                    if (EscPressed()) throw new Autodesk.Revit.Exceptions.OperationCanceledException();
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(10);
                }
            } finally {
                SetPrompt(null);
            }
        }
    }
}
