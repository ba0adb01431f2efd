/*
 * Holds process-wide start data and a named mutex that marks the first running instance per
 * TITLE_NAME.
 */
using System.Threading;

namespace LauncherBase
{
    public class StartArgs
    {
        public string[] Args;
    }

    public struct AppData
    {
        public string path;
        public string file;
        public int lang;
        public StartArgs arg;
    }

    public class AppBase
    {
        public static AppData appData;
        static Mutex mutex;

        public static void AppInit()
        {
            mutex = new Mutex(false, LauncherConfig.TITLE_NAME);
            // WaitOne(0) does not block; when another process holds the mutex the reference is
            // dropped, so ReleaseMutex later does nothing.
            if (!mutex.WaitOne(0))
            {
                mutex = null;
            }
        }

        public static void ReleaseMutex()
        {
            if (mutex != null)
            {
                // Only the thread that acquired the mutex may release it; otherwise this throws.
                mutex.ReleaseMutex();
                mutex = null;
            }
        }
    }
}
