/*
 * Shows a progress bar while DownloadData.Download runs on a thread-pool task, moving the bar
 * after each finished file and closing with the download's result. With no pending version it
 * closes at once with false.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LauncherBase
{
    // The launcher's self-update dialog: closes with true once the pending update is downloaded.
    public class UpdateBase : Window
    {
        ProgressBar progressBar = new ProgressBar() { Height = 20, Margin = new Thickness(20) };

        public UpdateBase()
        {
            Title = LauncherConfig.TITLE_NAME;
            FontFamily = new FontFamily(RegionManager.fontFamily);
            Width = 400;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = progressBar;
            Loaded += UpdateBase_Loaded;
        }

        void UpdateBase_Loaded(object sender, RoutedEventArgs e)
        {
            DownloadData data = LauncherConfig.downloadData;
            if (string.IsNullOrEmpty(data.app_version))
            {
                // Setting DialogResult closes the window and works only when it was opened with
                // ShowDialog.
                DialogResult = false;
                return;
            }
            // Maximum is the file count, so each progress value from Download, 1 to n, is one
            // step.
            progressBar.Maximum = data.GetFiles().Length;
            // Callbacks run on the worker thread, so Dispatcher.Invoke moves each UI change to the
            // window's thread; Download returns false instead of throwing, so task.Result is its
            // bool.
            Task.Run(() => data.Download(AppBase.appData.path, done => Dispatcher.Invoke(() => progressBar.Value = done)))
                .ContinueWith(task => Dispatcher.Invoke(() => DialogResult = task.Result));
        }
    }
}
