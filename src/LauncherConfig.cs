/*
 * Holds the launcher's process-wide settings as static fields and reads an optional environment
 * file into them. ReadConfigFile runs the five Set methods only when ENV_CONFIG_PATH exists, and
 * each one reopens the file and scans it line by line for its own key. The environment values read
 * here then drive the other methods: IsGameEnvLive, GetBranchAPI_URL and GetWebPage choose their
 * results from game_env and platform_env. The two registered window messages are broadcast by the
 * launcher to signal that start-up has finished and that the game UI needs refreshing. WLog
 * appends time-stamped lines to one log file per launcher run.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;

namespace LauncherBase
{
    public class LauncherConfig
    {
        /// <summary>
        /// RegisterWindowMessage gives the same message id to every process that registers the same
        /// string, so other windows can recognise the broadcasts.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        public const uint HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Registered in the static initializer, so both ids exist before any code first reads a
        /// LauncherConfig member.
        /// </summary>
        public static uint message = RegisterWindowMessage(ck.aib(1495863636));
        public static uint message_updateUI = RegisterWindowMessage(ck.aib(1495863587));

        public const long UNIXT_MIN = -300;
        public const long UNIXT_MAX = 300;
        public const long SENTRY_INTERVAL = 3600;

        public static string PATCHAPI_URL = ck.aib(1495863602);

        public static string TITLE_NAME;
        public static string GAMEFILE_NAME;
        public static string ZIPFILE_NAME;

        public static int CLIENT_LIMIT;

        public static string CLIENT_ID;
        public static string APP_ID;
        public static string SALTKEY;
        public static string GAMEAPP_ID;

        public static string GAME_PROCESS_NAME;
        public static string ENGINE_PROCESS_NAME;

        public static string VERSION_PATH;
        public static string VERSION_TEXT;

        public static string REG_GAME;
        public static string REG_LAUNCHER;
        public static string URI_SCHEME;

        public const string ALP_BRANCHAPI_URL = "https://alpha-branch.launcherhub.example/sdk/branch/domains";
        public const string DEV_BRANCHAPI_URL = "https://dev-branch.launcherhub.example/sdk/branch/domains";
        public const string STG_BRANCHAPI_URL = "https://stg-branch.launcherhub.example/sdk/branch/domains";
        public const string BRANCHAPI_URL = "https://branch.launcherhub.example/sdk/branch/domains";


        public static string URL_HOMEPAGE;

        public static int DEFAULT_LANG;

        public static string SENTRY_DSN;


        public static string ENV_CONFIG_PATH;
        public static string platform_env;
        public static string game_env;

        public static bool open_web;
        public static bool security_path;
        public static bool unlimitclient;
        public static bool use_dx11 = true;
        public static string static_params = string.Empty;

        public static string DEV_LIBURL;
        public static string LIBURL;
        public static string DEV_WEBURL;
        public static string WEBURL;

        public static bool USE_SELECT_LANG = true;

        public static DownloadData downloadData = new DownloadData();

        /// <summary>
        /// If the file is missing, nothing is set: platform_env and game_env stay null and the
        /// three flags stay false. SetGameEnv and SetPlatformEnv must run before SetUnlimitClient,
        /// because that method compares against both values and calls Equals on platform_env.
        /// </summary>
        public static void ReadConfigFile()
        {
            if (File.Exists(ENV_CONFIG_PATH))
            {
                SetGameEnv();
                SetPlatformEnv();
                SetOpenWeb();
                SetSecurityPath();
                SetUnlimitClient();
            }
        }
        public static void SetPlatformEnv()
        {
            using (StreamReader reader = new StreamReader(ENV_CONFIG_PATH))
            {
                string s;
                while ((s = reader.ReadLine()) != null)
                {
                    // Contains, not a prefix test, so the key can appear anywhere in the line; the
                    // first matching line wins because of the break.
                    if (s.Contains(ck.aib(1495863572)))
                    {
                        // If the line has no '=', IndexOf returns -1 and Substring(0) keeps the
                        // whole line as the value.
                        int index = s.IndexOf('=');
                        platform_env = s.Substring(index + 1);
                        platform_env = platform_env.Replace(ck.aib(1495863523), string.Empty);
                        break;
                    }

                }
            }
            // Any value outside the four accepted ones, including null when no line matched, falls
            // back to the last of them; after this method platform_env is never null.
            if (Array.IndexOf(new string[] {ck.aib(1495863547) , ck.aib(1495863503) , ck.aib(1495863493) , ck.aib(1495863515) }, platform_env) == -1)
            {
                platform_env = ck.aib(1495863515);
            }
        }
        public static void SetGameEnv()
        {
            using (StreamReader reader = new StreamReader(ENV_CONFIG_PATH))
            {
                string s;
                while ((s = reader.ReadLine()) != null)
                {
                    if (s.Contains(ck.aib(1495864733)))
                    {
                        int index = s.IndexOf('=');
                        game_env = s.Substring(index + 1);
                        game_env = game_env.Replace(ck.aib(1495863523), string.Empty);
                        break;
                    }
                }
            }
        }
        public static void SetOpenWeb()
        {
            using (StreamReader reader = new StreamReader(ENV_CONFIG_PATH))
            {
                string s;
                while ((s = reader.ReadLine()) != null)
                {
                    if (s.Contains(ck.aib(1495863470)))
                    {
                        int index = s.IndexOf('=');
                        // Boolean.Parse accepts only "true" or "false" (case-insensitive, padding
                        // trimmed); anything else throws FormatException, and ReadConfigFile does
                        // not catch it.
                        open_web = Boolean.Parse(s.Substring(index + 1).Replace(ck.aib(1495863523), string.Empty));
                        break;
                    }
                }
            }
        }
        public static void SetSecurityPath()
        {
            using (StreamReader reader = new StreamReader(ENV_CONFIG_PATH))
            {
                string s;
                while ((s = reader.ReadLine()) != null)
                {
                    if (s.Contains(ck.aib(1495863457)))
                    {
                        int index = s.IndexOf('=');
                        security_path = Boolean.Parse(s.Substring(index + 1).Replace(ck.aib(1495863523), string.Empty));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the other readers, this one needs a whole line equal to the key and does not stop
        /// at the first match. The flag is set only if the platform is not the fallback value and
        /// the game environment is not the one IsGameEnvLive treats as live.
        /// </summary>
        public static void SetUnlimitClient()
        {
            using (StreamReader reader = new StreamReader(ENV_CONFIG_PATH))
            {
                string stringLine;
                while ((stringLine = reader.ReadLine()) != null)
                {
                    if (stringLine.Equals(ck.aib(1495863437)) && !platform_env.Equals(ck.aib(1495863515)) && game_env != ck.aib(1495863449))
                        unlimitclient = true;
                }
            }
        }
        public static bool IsGameEnvLive()
        {
            return game_env == ck.aib(1495863449);
        }
        public static bool UseSecurityPath()
        {
            return security_path;
        }
        public static bool UseWebstart()
        {
            return open_web;
        }
        /// <summary>
        /// An empty or null argument means the configured platform_env. The first three accepted
        /// platform values each map to their own URL; the fallback value from SetPlatformEnv, and
        /// anything else, gets the last URL.
        /// </summary>
        public static string GetBranchAPI_URL(string _env = "")
        {
            if (string.IsNullOrEmpty(_env))
            {
                _env = platform_env;
            }

            if (_env == ck.aib(1495863547))
            {
                return ck.aib(1495863404);
            }
            if (_env == ck.aib(1495863503))
            {
                return ck.aib(1495863379);
            }
            if (_env == ck.aib(1495863493))
            {
                return ck.aib(1495863320);
            }
            return ck.aib(1495864257);
        }
        /// <summary>
        /// Only the first two accepted platform values use DEV_WEBURL; the other platform values
        /// and a null platform_env get WEBURL.
        /// </summary>
        public static string GetWebPage()
        {
            try
            {
                if (platform_env == ck.aib(1495863547) || platform_env == ck.aib(1495863503))
                    return DEV_WEBURL;
            }
            catch { }
            return WEBURL;
        }



        /// <summary>
        /// Directory creation is outside the try, so a failure there reaches the caller, while a
        /// failed write only goes to the console. The file name ends with MainLauncher.startTime,
        /// so every line written during one run lands in the same file.
        /// </summary>
        public static void WLog(string message)
        {
            string logDirectory = ck.aib(1495864202);

            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }
            try
            {
                string log = string.Format(ck.aib(1495864192), DateTime.Now, message);
                File.AppendAllText(logDirectory + ck.aib(1495864625) + MainLauncher.startTime, log + Environment.NewLine);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ck.aib(1495864188) + ex.Message);
            }
        }
    }
}
