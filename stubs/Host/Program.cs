// Host example: does the pendant host's part in starting a task panel and no more. It reads the TacStartPanelInfo
// attribute of the panel assembly (default TpsViewFileExplorer.dll beside it), creates the type it names,
// Install(null, null), shows it, Activate(); on close Deactivate(), Uninstall(), Dispose().
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Taf.Base;

namespace DRAVEVIO.Robotics.Tps.Host
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string here = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            string panelFile = (args.Length > 0) ? Path.GetFullPath(args[0]) : Path.Combine(here, "TpsViewFileExplorer.dll");
            foreach (Type type in Assembly.LoadFrom(panelFile).GetTypes())
            {
                TacStartPanelInfoAttribute info = (TacStartPanelInfoAttribute)Attribute.GetCustomAttribute(type, typeof(TacStartPanelInfoAttribute));
                if (info == null)
                    continue;
                Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(panelFile), info.Assembly));
                Form panel = (Form)assembly.CreateInstance(info.TypeName);
                ((ITacSetup)panel).Install(null, null);
                panel.Show();
                ((ITacActivation)panel).Activate();
                Application.Run(panel);
                ((ITacActivation)panel).Deactivate();
                ((ITacSetup)panel).Uninstall();
                panel.Dispose();
                return 0;
            }//foreach
            Console.Error.WriteLine("No task panel in " + panelFile);
            return 1;
        }//Main
    }//Program
}
