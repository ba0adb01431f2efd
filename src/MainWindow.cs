/*
 * Builds the window in code, one button per client, each passing its own index to
 * MainLauncher.GameStartButton_Click. A Win32 hook on the window handle lets other code ask for a
 * refresh by sending message_updateUI, after which every button's enabled state is rebuilt from
 * gameData.run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace LauncherBase
{
    // The launcher's window: a Start button per client, refreshed when message_updateUI arrives.
    public class MainWindow : Window
    {
        /// <summary>
        /// Sized once from CLIENT_LIMIT when the window is built, so later changes to the limit add
        /// no buttons.
        /// </summary>
        Button[] startButtons = new Button[LauncherConfig.CLIENT_LIMIT];

        public MainWindow()
        {
            Title = LauncherConfig.TITLE_NAME;
            FontFamily = new FontFamily(RegionManager.fontFamily);
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            StackPanel panel = new StackPanel() { Margin = new Thickness(20) };
            for (int i = 0; i < startButtons.Length; i++)
            {
                // Per-iteration copy for the lambda; capturing i itself would give every button
                // the final value of i.
                int index = i;
                startButtons[i] = new Button() { Content = "Start " + (i + 1), Width = 200, Height = 40, Margin = new Thickness(5) };
                startButtons[i].Click += (sender, e) => MainLauncher.Instance.GameStartButton_Click(index);
                panel.Children.Add(startButtons[i]);
            }
            Content = panel;
            // The handle exists only after SourceInitialized, so the hook cannot be added in the
            // constructor body.
            SourceInitialized += (sender, e) => HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(WndProc);
            UpdateUI();
        }

        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if ((uint)msg == LauncherConfig.message_updateUI)
            {
                UpdateUI();
            }
            // Leaving handled false lets WPF still process every message, this one included.
            return IntPtr.Zero;
        }

        void UpdateUI()
        {
            for (int i = 0; i < startButtons.Length; i++)
            {
                // run must hold a key for every button index or the indexer throws; a running
                // client's button is disabled.
                startButtons[i].IsEnabled = MainLauncher.gameData.run[i] == _RUN.ready;
            }
        }
    }
}
