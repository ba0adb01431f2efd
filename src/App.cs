/*
 * Starts the WPF application: copies each appSettings entry into the LauncherConfig field of the
 * same name, initializes MainLauncher, then shows MainWindow.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Windows;

namespace LauncherBase
{
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // While Init runs, a window opened and closed there cannot shut the application down
            // before MainWindow exists.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            AppBase.appData.arg = new StartArgs() { Args = e.Args };
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                // A key with no matching public field gives null and SetValue throws; values are
                // converted to the field's type, so "2" becomes 2 for an int field.
                FieldInfo field = typeof(LauncherConfig).GetField(key);
                field.SetValue(null, Convert.ChangeType(ConfigurationManager.AppSettings[key], field.FieldType));
            }
            MainLauncher.Instance.Init();
            MainWindow = new MainWindow();
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }
    }
}
