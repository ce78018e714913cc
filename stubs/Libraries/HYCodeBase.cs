// Stand-in for the maker's HYCodeBase library (window handle wrapper, tolerance compares, unit conversion):
// not the real code.
using System;
using System.Windows.Forms;

namespace HYCodeBase.WinForm
{
    /// <summary>
    /// A window handle usable as a form owner. Given IntPtr.Zero (what Mono answers for
    /// Process.MainWindowHandle) it takes the process's main window: the first open form.
    /// </summary>
    public class WindowHandle : IWin32Window
    {
        private readonly IntPtr m_handle;

        public WindowHandle(IntPtr handle)
        {
            if (handle == IntPtr.Zero && Application.OpenForms.Count > 0)
            {
                handle = Application.OpenForms[0].Handle;
            }
            m_handle = handle;
        }

        public IntPtr Handle
        {
            get { return m_handle; }
        }
    }
}

namespace HYCodeBase.Math
{
    /// <summary>Compares lengths (feet) with a tolerance.</summary>
    public static class MathUtility
    {
        private const double DefaultEps = 0.0001;

        public static bool IsEqual(double a, double b)
        {
            return System.Math.Abs(a - b) <= DefaultEps;
        }

        public static bool LessThan(double a, double b)
        {
            return a < b - DefaultEps;
        }
    }

    /// <summary>Millimetres to and from Revit's internal feet.</summary>
    public static class UnitUtility
    {
        private const double MMPerFoot = 304.8;

        public static double MMToFeet(double mm)
        {
            return mm / MMPerFoot;
        }

        public static double FeetToMM(double ft)
        {
            return ft * MMPerFoot;
        }
    }
}
