// Stand-in for the maker's WelviVio library (progress bar form, input controls, message box, user data folder,
// failure handler, DPI, group box, Revit extension methods): not the real code.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace WelviVio.ProgressBar
{
    /// <summary>A progress window; its stop button sets m_stopTag.</summary>
    public class ProgressBarForm : Form
    {
        public bool m_stopTag = false;

        private readonly System.Windows.Forms.ProgressBar m_progressBar;

        public ProgressBarForm(int max, ProgressBarStyle style, bool showStop)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 80);

            m_progressBar = new System.Windows.Forms.ProgressBar
            {
                Minimum = 0,
                Maximum = System.Math.Max(0, max),
                Step = 1,
                Style = style,
                Location = new System.Drawing.Point(12, 12),
                Size = new Size(336, 20),
            };
            Controls.Add(m_progressBar);

            Button buttonStop = new Button
            {
                Name = "buttonStop",
                Text = "停止",
                Location = new System.Drawing.Point(273, 44),
                Size = new Size(75, 25),
            };
            buttonStop.Click += (sender, e) => m_stopTag = true;
            Controls.Add(buttonStop);
        }

        /// <summary>Steps the bar by one and lets the window handle its messages (the stop button).</summary>
        public void RefreshProgressBar()
        {
            m_progressBar.PerformStep();
            Application.DoEvents();
        }
    }
}

namespace WelviVio.Controls
{
    public enum NumberType
    {
        Int,
        Double
    }

    public enum InputSelection
    {
        None,
        Yes,
        No
    }

    public enum SymbolSelect
    {
        None,
        Yes,
        No
    }

    public struct MostValue
    {
        public double Min;
        public double Max;

        public MostValue(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>A text box that, set to take numbers, lets only the characters of a number be typed.</summary>
    public class HYTextBox : TextBox
    {
        public int DecimalPlaces { get; set; }
        public int Efficacious { get; set; }
        public bool IsEmpty { get; set; }
        public bool IsInputMinus { get; set; }
        public bool IsInputPlus { get; set; }
        public NumberType IsInt { get; set; }
        public InputSelection IsNumber { get; set; }
        public SymbolSelect IsPositive { get; set; }
        public bool IsRecord { get; set; }
        public bool IsRemoveZero { get; set; }
        public MostValue MostValue { get; set; }
        public string Prefix { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (IsNumber == InputSelection.Yes && !IsAllowedChar(e.KeyChar))
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }

        private bool IsAllowedChar(char c)
        {
            if (char.IsControl(c) || (c >= '0' && c <= '9'))
            {
                return true;
            }
            if (c == '-')
            {
                return IsInputMinus && IsPositive != SymbolSelect.Yes;
            }
            if (c == '.')
            {
                return IsInt == NumberType.Double;
            }
            return false;
        }
    }

    /// <summary>A modal message box owned by no window.</summary>
    public static class HYMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }
}

namespace WelviVio.LIB
{
    public static class Product
    {
        /// <summary>
        /// The per-user data folder, ending with a directory separator and created if missing:
        /// WELVIVIO_USERDATA when set, else ApplicationData/WelviVio.
        /// </summary>
        public static string UserDataLocation
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("WELVIVIO_USERDATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WelviVio");
                }
                Directory.CreateDirectory(folder);
                if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    folder += Path.DirectorySeparatorChar;
                }
                return folder;
            }
        }
    }

    /// <summary>
    /// A FailuresProcessing handler that, for the named transactions, deletes warnings and resolves errors
    /// so no failure dialog stops the command.
    /// </summary>
    public class HideWarningAndErroringKit
    {
        public enum HideKitEnum
        {
            HideWarningAndError = 0
        }

        private readonly List<string> m_transactionNames;

        public HideWarningAndErroringKit(List<string> transactionNames, HideKitEnum kind)
        {
            m_transactionNames = transactionNames;
        }

        public void OnFailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor accessor = e.GetFailuresAccessor();
            if (!m_transactionNames.Contains(accessor.GetTransactionName()))
            {
                return;
            }
            foreach (FailureMessageAccessor failure in accessor.GetFailureMessages().ToList())
            {
                FailureSeverity severity = failure.GetSeverity();
                if (severity == FailureSeverity.Warning)
                {
                    accessor.DeleteWarning(failure);
                }
                else if (severity == FailureSeverity.Error)
                {
                    accessor.ResolveFailure(failure);
                }
            }
            e.SetProcessingResult(FailureProcessingResult.Continue);
        }
    }
}

namespace WelviVio.LIB.HYControls
{
    public static class WinDPIManager
    {
        /// <summary>The screen's DPI over 96 in x and y; 1.0 each when it cannot be read.</summary>
        public static void GetWinFormXYDpi(ref double x, ref double y)
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    x = g.DpiX / 96.0;
                    y = g.DpiY / 96.0;
                }
            }
            catch
            {
                x = 1.0;
                y = 1.0;
            }
        }
    }

    /// <summary>A group box drawn with a black border.</summary>
    public class HYGroupBoxBlackSide : GroupBox
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            SizeF textSize = string.IsNullOrEmpty(Text) ? SizeF.Empty : g.MeasureString(Text, Font);
            int top = (int)(Font.Height / 2);
            using (Pen pen = new Pen(System.Drawing.Color.Black))
            {
                g.DrawRectangle(pen, 0, top, Width - 1, Height - top - 1);
            }
            if (textSize != SizeF.Empty)
            {
                using (Brush back = new SolidBrush(BackColor))
                using (Brush fore = new SolidBrush(ForeColor))
                {
                    g.FillRectangle(back, 6, 0, textSize.Width, textSize.Height);
                    g.DrawString(Text, Font, fore, 6, 0);
                }
            }
        }
    }
}

namespace WelviVio.Revit
{
    public static class RevitExtensions
    {
        public static Parameter GetParameter(this Element element, string name)
        {
            return element.LookupParameter(name);
        }

        public static void DeleteElement(this Document doc, Element element)
        {
            doc.Delete(element.Id);
        }

        /// <summary>Overrides the projection line pattern of each element in the view.</summary>
        public static void SetHYProjLinePatternOverrideByElement(
            this Autodesk.Revit.DB.View view, List<ElementId> ids, LinePatternElement pattern)
        {
            foreach (ElementId id in ids)
            {
                view.SetElementOverrides(id, new OverrideGraphicSettings().SetProjectionLinePatternId(pattern.Id));
            }
        }
    }
}
