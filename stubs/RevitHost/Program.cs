// Stand-in for the Revit program: its start. Opens the sample model and the main window; not Revit.
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace RevitHost {
    public static class Program {
        [STAThread]
        public static void Main() {
            Application.EnableVisualStyles();
            Document doc = SampleModel.Build();
            UIDocument uiDoc = new UIDocument(doc);
            UIApplication uiApp = new UIApplication(new RevitApplication(), uiDoc);
            ExternalCommandData commandData = new ExternalCommandData(uiApp);
            Application.Run(new HostForm(commandData));
        }
    }
}
