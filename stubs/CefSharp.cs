// Stand-in for CefSharp (the Chromium browser control, not served on NuGet here).
// A browser is not rebuilt: Initialize only lets MainLauncher.InitializeWebView run.
namespace CefSharp
{
    public static class Cef
    {
        public static bool Initialize(CefSharp.Wpf.CefSettings settings)
        {
            return true;
        }
    }
}

namespace CefSharp.Wpf
{
    public class CefSettings
    {
    }
}
