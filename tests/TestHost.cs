using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OpeningCreate.Tests
{
    /// <summary>
    /// Runs the add-in as the host does: on one UI thread that owns a main window standing for Revit's, with a
    /// script that answers the dialogs and picks like a user. A run that does not end in time sends Esc, closes
    /// the dialogs and fails.
    /// </summary>
    internal static class Host
    {
        private static readonly Form Main;

        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "opening-tests-" + Guid.NewGuid().ToString("N"));

        static Host()
        {
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("WELVIVIO_USERDATA", DataFolder + Path.DirectorySeparatorChar);
            ManualResetEvent ready = new ManualResetEvent(false);
            Form main = null;
            Thread thread = new Thread(() =>
            {
                main = new Form { Text = "Revit", ShowInTaskbar = false };
                main.Shown += (s, e) => ready.Set();
                Application.Run(main);
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            Main = main;
        }

        public static ExternalCommandData Data(Document doc) =>
            new ExternalCommandData(new UIApplication(new RevitApplication(), new UIDocument(doc)));

        /// <summary>Queues an action on the UI thread: it runs at the next message pump.</summary>
        public static void Post(Action action) => Main.BeginInvoke(action);

        /// <summary>Runs a command's Execute as the host does, while the script answers it.</summary>
        public static Result Execute(IExternalCommand command, ExternalCommandData data, Script script, int seconds = 60)
        {
            string message = string.Empty;
            return Run(() => command.Execute(data, ref message, new ElementSet()), script, seconds);
        }

        public static T Run<T>(Func<T> body, Script script = null, int seconds = 30)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Main.BeginInvoke((Action)(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    try
                    {
                        script?.Step();
                    }
                    catch (Exception ex)
                    {
                        error = error ?? ex;
                        timer.Stop();
                        GiveUp();
                    }
                };
                timer.Start();
                try
                {
                    result = body();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                finally
                {
                    timer.Stop();
                    timer.Dispose();
                    done.Set();
                }
            }));
            if (!done.WaitOne(seconds * 1000))
            {
                string open = "?";
                Main.BeginInvoke((Action)(() =>
                {
                    open = string.Join(" | ", Script.Dialogs().Select(Script.Describe));
                    GiveUp();
                }));
                done.WaitOne(10000);
                throw new TimeoutException($"gave up waiting for: {script?.Pending}; open: {open}");
            }
            if (error != null)
            {
                throw new Exception(error.Message + (script == null ? "" : $" (waiting for: {script.Pending})"), error);
            }
            if (script != null && !script.Done)
            {
                throw new Exception("the run ended before: " + script.Pending);
            }
            return result;
        }

        /// <summary>Sends Esc and closes every dialog, as a user giving up.</summary>
        private static void GiveUp()
        {
            PickInput.Escape();
            foreach (Form form in Script.Dialogs().ToList())
            {
                form.Close();
            }
        }
    }

    /// <summary>
    /// The user's answers, in order: each step waits until its dialog or pick is there, then acts.
    /// </summary>
    internal class Script
    {
        private readonly Queue<(string what, Func<bool> act)> m_steps = new Queue<(string, Func<bool>)>();

        public List<string> Messages { get; } = new List<string>();

        public bool Done => m_steps.Count == 0;

        public string Pending => Done ? "nothing" : m_steps.Peek().what;

        public Script Then(string what, Func<bool> act)
        {
            m_steps.Enqueue((what, act));
            return this;
        }

        /// <summary>Acts on the open dialog of type T.</summary>
        public Script On<T>(Action<T> act) where T : Form =>
            Then(typeof(T).Name, () =>
            {
                T form = Dialogs().OfType<T>().LastOrDefault(f => f.Visible);
                if (form == null)
                {
                    return false;
                }
                // posted, so that a modal dialog the action opens does not hold up the script
                form.BeginInvoke(act, form);
                return true;
            });

        /// <summary>Closes the message box showing this text; another text fails the run.</summary>
        public Script Message(string text) =>
            Then("message " + text, () =>
            {
                Form box = Dialogs().FirstOrDefault(IsMessageBox);
                if (box == null)
                {
                    return false;
                }
                string shown = MessageText(box);
                Messages.Add(shown);
                box.Close();
                if (shown != text)
                {
                    throw new Exception("unexpected message: " + shown);
                }
                return true;
            });

        /// <summary>Answers the waiting pick with a rectangle (feet).</summary>
        public Script Rectangle(double x1, double y1, double x2, double y2) =>
            Then($"rectangle pick ({x1},{y1})-({x2},{y2})", () =>
            {
                if (PickInput.Prompt == null)
                {
                    return false;
                }
                PickInput.Rectangle(new XYZ(x1, y1, 0), new XYZ(x2, y2, 0));
                return true;
            });

        /// <summary>Answers the waiting pick with a point (feet).</summary>
        public Script Point(double x, double y) =>
            Then($"point pick ({x},{y})", () =>
            {
                if (PickInput.Prompt == null)
                {
                    return false;
                }
                PickInput.Point(new XYZ(x, y, 0));
                return true;
            });

        /// <summary>Presses Esc in the waiting pick.</summary>
        public Script Escape() =>
            Then("Esc", () =>
            {
                if (PickInput.Prompt == null)
                {
                    return false;
                }
                PickInput.Escape();
                return true;
            });

        public void Step()
        {
            if (!Done && m_steps.Peek().act())
            {
                m_steps.Dequeue();
            }
        }

        public static IEnumerable<Form> Dialogs() =>
            Application.OpenForms.Cast<Form>().Where(f => f.Text != "Revit").ToList();

        public static bool IsMessageBox(Form form) => form.GetType().Name == "MessageBoxForm";

        public static string MessageText(Form box) =>
            box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) as string ?? box.Text;

        public static string Describe(Form form) => IsMessageBox(form) ? "message " + MessageText(form) : form.GetType().Name;

        /// <summary>The dialog's control of that designer name.</summary>
        public static T Control<T>(Form form, string name) where T : System.Windows.Forms.Control =>
            (T)form.Controls.Find(name, true).Single();

        public static void Click(Form form, string name) => Control<Button>(form, name).PerformClick();
    }
}
