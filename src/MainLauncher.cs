/*
 * Runs the launcher's life cycle from one shared instance. Init reads the config file and
 * registry, builds the locale and API objects, shows the update dialog and starts CefSharp, then
 * DownloadLauncher checks versions, removes leftover files, scans for running game clients and
 * starts a five-second timer that repeats the scan. gameData.run maps each client slot to ready or
 * running; the start path, the scan and the process Exited handlers all update it and broadcast
 * message_updateUI so windows can refresh. CloseLauncher ends the whole process and is called from
 * any fatal path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;
using Microsoft.Win32;

namespace LauncherBase
{
    public class MainLauncher
    {
        static MainLauncher instance = null;
        public static GameData gameData;
        API api;
        public static string startTime;

        DispatcherTimer GameRunCheckTimer = new DispatcherTimer();
        
        /// <summary>
        /// The constructor records itself as the shared instance, and the start time string it
        /// builds is later used by LauncherConfig.WLog to name the log file.
        /// </summary>
        public MainLauncher()
        {
            AppBase.appData.path = AppDomain.CurrentDomain.BaseDirectory;
            Directory.SetCurrentDirectory(AppBase.appData.path);
            instance = this;
            startTime = DateTime.Now.ToString(ck.aib(1495864148)) + ck.aib(1495864096);
        }


        public static MainLauncher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainLauncher();
                }
                return instance;
            }
        }

        /// <summary>
        /// The order matters: the config file is read before InitRegedit, which uses game_env, and
        /// the registry gives the language before the locale CSV and font are loaded. api must be
        /// created before the three API calls that follow.
        /// </summary>
        public void Init()
        {
            gameData.run = new System.Collections.Generic.Dictionary<int, _RUN>();
            // One slot per allowed client, all ready; for CLIENT_LIMIT 3 the keys are 0, 1 and 2,
            // and a limit of 0 leaves the map empty.
            for (int i = 0; i < LauncherConfig.CLIENT_LIMIT; i++)
            {
                gameData.run.Add(i, _RUN.ready);
            }

            // Replaces the base directory set in the constructor with the directory of the entry
            // assembly.
            AppBase.appData.path = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);


            LauncherConfig.ReadConfigFile();

            InitRegedit();
            RegionManager.ParseLanguageCSV(AppBase.appData.lang);
            RegionManager.UpdateFontFamily(AppBase.appData.lang);
            AppBase.AppInit();
                    
            api = new API();
            GetHostAPI();
            OnlyCheckLauncherVersion();

            InitializeWebView();
            DownloadLauncher();
        }

        void DownloadLauncher()
        {
            CheckLauncherVersion();
            DeleteLauncherFiles();
            GetGameVersionApi();
            CheckClientRun();
            RunTimer();
            // Broadcast with wParam 1 once the start-up steps have finished.
            LauncherConfig.PostMessage((IntPtr)LauncherConfig.HWND_BROADCAST, LauncherConfig.message, 1, 0);
        }


        /// <summary>
        /// The launcher key is required: if it is missing, or any read throws (such as the language
        /// value not being a 32-bit integer), an error box is shown and the launcher closes. The
        /// game key is optional.
        /// </summary>
        void InitRegedit()
        {
            try
            {
                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(LauncherConfig.REG_LAUNCHER, true);
                if (regKey != null)
                {
                    AppBase.appData.file = regKey.GetValue(ck.aib(1495864119)).ToString();
                    AppBase.appData.lang = (int)regKey.GetValue(ck.aib(1495864074));

                    var use_dx11 = regKey.GetValue(ck.aib(1495864065));
                    // A stored value wins; with none stored, the default from
                    // LauncherConfig.use_dx11 is used.
                    gameData.dx11 = use_dx11 != null ? Convert.ToBoolean(use_dx11) : LauncherConfig.use_dx11;

                    regKey.Close();
                }
                else
                {
                    RegionManager.ErrorMessageBox(ERROR_TYPE.CORRUPT_LAUNCHER_REG);
                    CloseLauncher();
                }


                regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(LauncherConfig.REG_GAME, true);
                if (regKey != null)
                {
                    if (regKey.GetValue(ck.aib(1495865099)) != null)
                        gameData.path = regKey.GetValue(ck.aib(1495865099)).ToString();
                    gameData.file = LauncherConfig.GAMEFILE_NAME;

                    regKey.Close();
                }

                // Outside the live environment, a game path taken from the registry is replaced by
                // the launcher path cut after the last occurrence of the joining string used
                // elsewhere for paths, followed by a fixed folder name. With no registry path it
                // stays null.
                if (!LauncherConfig.IsGameEnvLive())
                {
                    string path = AppBase.appData.path;
                    if (gameData.path != null)
                    {
                        gameData.path = (path.Substring(0, path.LastIndexOf(ck.aib(1495864625))+1)) + ck.aib(1495864084);
                    }
                }

                try
                {
                    StreamReader reader = new StreamReader(gameData.path + ck.aib(1495864625) + LauncherConfig.VERSION_PATH);
                    // Each line overwrites the last, so the version is the file's final line,
                    // trimmed. An empty file leaves the previous value, and a read failure sets a
                    // fixed fallback.
                    while (reader.Peek() >= 0)
                    {
                        gameData.curVersion = reader.ReadLine().Trim();
                    }
                    reader.Close();
                }
                catch
                {
                    gameData.curVersion = ck.aib(1495864637);
                }
            }
            catch
            {
                RegionManager.ErrorMessageBox(ERROR_TYPE.CORRUPT_REG_LOAD);
                CloseLauncher();
            }
        }
        /// <summary>
        /// Process.Kill ends the process at once, so code placed after a CloseLauncher call in a
        /// caller is not expected to run.
        /// </summary>
        public void CloseLauncher()
        {
            AppBase.ReleaseMutex();
            GameRunCheckTimer.Stop();
            Application.Current.Shutdown();
            instance = null;
            Process.GetCurrentProcess().Kill();
            Environment.Exit(0);
        }
        
		/// <summary>
		/// The version file is read again and the server version refreshed, so a start is refused
		/// without any message whenever the local and latest versions differ.
		/// </summary>
		public void GameStartButton_Click(int index)
        {
            try
            {
                StreamReader reader = new StreamReader(gameData.path + ck.aib(1495864625) + LauncherConfig.VERSION_PATH);
                while (reader.Peek() >= 0)
                {
                    gameData.curVersion = reader.ReadLine().Trim();
                }
                reader.Close();
            }
            catch
            {
                gameData.curVersion = ck.aib(1495864637);
            }

            GetGameVersionApi();
            if (gameData.curVersion != gameData.lastVersion)
            {
                return;
            }
            try
            {
                if (CheckStartGameRun(index))
                {
                    gameData.run[index] = _RUN.running;
                    LauncherConfig.PostMessage((IntPtr)LauncherConfig.HWND_BROADCAST, LauncherConfig.message_updateUI, 0, 0);
                }
            }
            catch (Exception exception)
            {
                SentryApi.SendException(new AnotherException(0, exception, ck.aib(1495864041)));
            }

            // In single-client mode the launcher closes after every attempt, whether the start
            // succeeded or not.
            if (LauncherConfig.CLIENT_LIMIT == 1)
            {
                CloseLauncher();
            }
        }

        /// <summary>
        /// Returns true once the game process has started. Argument order: hash token, GUID seed,
        /// then the 1-based slot number, so slot 0 is sent as 1. The DirectX choice is written back
        /// to the registry before launch so it persists for the next run.
        /// </summary>
        bool CheckStartGameRun(int i)
        {
            string startParameters;

            try
            {
                MD5maker md5maker = new MD5maker();

                startParameters = string.Format(ck.aib(1495864052), md5maker.HashToken, md5maker.GuidSeed, (i + 1));

                RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(LauncherConfig.REG_LAUNCHER, true);
                if (regKey != null)
                {
                    regKey.SetValue(ck.aib(1495864065), gameData.dx11);
                    regKey.Close();
                }

                if (gameData.dx11)
                {
                    startParameters +=  ck.aib(1495863984);
                }
                else
                {
                    startParameters +=  ck.aib(1495863941);
                }

                startParameters += LauncherConfig.static_params;

                try
                {
                    string exePath =  string.Format(ck.aib(1495862145), gameData.path, gameData.file);
                    
                    // A missing executable shows an error and closes the launcher instead of
                    // trying to start it.
                    if (!File.Exists(exePath))
                    {
                        RegionManager.ErrorMessageBox(ERROR_TYPE.NO_CLIENT_FILE);
                        CloseLauncher();
                    }

                    Process game = Process.Start(new ProcessStartInfo(exePath, startParameters) { CreateNoWindow = true, RedirectStandardOutput = false, UseShellExecute = false });
                    game.EnableRaisingEvents = true;
                    // The lambda captures the parameter i, so each process resets its own slot
                    // when it exits.
                    game.Exited += (sender, args)
                        => _game_Exited(i);

                    return true;
                }
                catch
                {
                    // The second argument tells the two failure points apart: 1 for a failed
                    // process start, 2 for a failure while building the arguments. Both then start
                    // a fixed file in the game folder.
                    RegionManager.ErrorMessageBox(ERROR_TYPE.UNREAL_NOT_CONFIGURED, 1);
                    System.Diagnostics.Process.Start(string.Format(ck.aib(1495862145), gameData.path, ck.aib(1495863958)));
                    return false;
                }
            }
            catch
            {
                RegionManager.ErrorMessageBox(ERROR_TYPE.UNREAL_NOT_CONFIGURED, 2);
                System.Diagnostics.Process.Start(string.Format(ck.aib(1495862145), gameData.path, ck.aib(1495863958)));
                return false;
            }
        }
        
        /// <summary>
        /// Exited is raised on a thread-pool thread unless a SynchronizingObject is set, so this
        /// may run off the UI thread.
        /// </summary>
        public void _game_Exited(int i)
        {
            ConsoleDebug.WriteLine(ck.aib(1495863902) + i.ToString() + ck.aib(1495863823));
            gameData.run[i] = _RUN.ready;
            LauncherConfig.PostMessage((IntPtr)LauncherConfig.HWND_BROADCAST, LauncherConfig.message_updateUI, 0, 0);
        }
        public void GetHostAPI()
        {
            api.GetHostAPIData();
        }
        public void CheckLauncherVersion()
        {
            api.CheckLauncherVersion();
        }
        public void OnlyCheckLauncherVersion()
        {
            api.OnlyCheckLauncherVersion();
        }
        public void GetGameVersionApi()
        {
            api.GetGameVersionAPIData();
        }
        /// <summary>
        /// DispatcherTimer ticks run on the dispatcher thread that created it.
        /// </summary>
        void RunTimer()
        {
            GameRunCheckTimer.Interval = TimeSpan.FromSeconds(5);
            GameRunCheckTimer.Tick += GameRunCheckTimer_Tick;
            GameRunCheckTimer.Start();
        }
        void GameRunCheckTimer_Tick(object sender, EventArgs e)
        {
            CheckClientRun();
        }
        /// <summary>
        /// Returns true if any process with the game's name is found. An Exited handler is added
        /// only when a slot switches to running, so the five-second rescans do not stack handlers
        /// on the same process, and clients started by CheckStartGameRun, already marked running,
        /// get no second one.
        /// </summary>
        bool CheckClientRun()
        {
            bool ret = false;
            try
            {
                foreach (Process p in Process.GetProcesses())
                {
                    if (p.ProcessName.Equals(LauncherConfig.GAME_PROCESS_NAME, StringComparison.OrdinalIgnoreCase))
                    {
                        if (LauncherConfig.CLIENT_LIMIT == 1)
                        {
                            if (gameData.run[0] != _RUN.running)
                            {
                                gameData.run[0] = _RUN.running;
                                p.EnableRaisingEvents = true;
                                p.Exited += (sender,args)
                                    => _game_Exited(0);

                            }
                            ret = true;
                        }
                        else
                        {
                            string pName = p.MainWindowTitle;
                            ConsoleDebug.WriteLine(ck.aib(1495863830) + pName);
                            for (int i = 0; i < LauncherConfig.CLIENT_LIMIT; i++)
                            {

                                // The slot marker is prefix, 1-based number, suffix; for slot
                                // index 1 the number is 2. IndexOf must be greater than 0, so a
                                // marker at the very start of the title is not counted.
                                if (pName.IndexOf(ck.aib(1495860956) + (i + 1).ToString() + ck.aib(1495860948)) > 0)
                                {
                                    // A copy of i for the lambda, so the handler keeps this slot
                                    // number instead of reading the loop variable later.
                                    int _index = i;
                                    if (gameData.run[_index] != _RUN.running)
                                    {
                                        gameData.run[_index] = _RUN.running;
                                        p.EnableRaisingEvents = true;
                                        p.Exited += (sender, args)
                                            => _game_Exited(_index);
                                    }
                                    ret = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                var dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                { ck.aib(1495862007), ck.aib(1495866879)}
                };
                SentryApi.SendException(new AnotherException(0, error, dictionary));
            }

            return ret;
        }
        void DeleteLauncherFiles()
        {
            DirectoryInfo diRootPath = new DirectoryInfo(AppBase.appData.path);

            foreach (var file in diRootPath.GetFiles(ck.aib(1495866831)).Where(f => f.Name.StartsWith(ck.aib(3003682326L))).ToArray())
            {
                try
                {
                    // Resetting the attributes first lets read-only files be deleted; files that
                    // still fail are skipped without reporting.
                    file.Attributes = FileAttributes.Normal;
                    File.Delete(file.FullName);
                }
                catch  { }
            }
        }

        [DllImport("kernel32", SetLastError = true)]
        static extern bool FreeLibrary(IntPtr hLibModule);

        [DllImport("Kernel32.dll")]
        static extern bool QueryFullProcessImageName([In]IntPtr hProcess, [In] uint dwFlags, [Out] StringBuilder lpExeName, [In, Out] ref uint lpdwSize);

        /// <summary>
        /// Returns the process's full image path, or null when the query fails. process.Handle
        /// throws for processes that cannot be opened.
        /// </summary>
        public string GetMainModuleFileName(Process process, int buffer = 1024)
        {
            var fileNameBuilder = new StringBuilder(buffer);
            uint bufferLength = (uint)fileNameBuilder.Capacity + 1;
            return QueryFullProcessImageName(process.Handle, 0, fileNameBuilder, ref bufferLength) ?
                fileNameBuilder.ToString() :
                null;
        }

        public void ProcessKill()
        {
            try
            {
                foreach (Process p in Process.GetProcesses())
                {
                    // A process is killed only if its name equals the engine name exactly
                    // (case-sensitive) and its image path contains the game path.
                    if (p.ProcessName.Equals(LauncherConfig.ENGINE_PROCESS_NAME) && GetMainModuleFileName(p, 1024).Contains(gameData.path))
                    {
                        p.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception's type name decides which tag value goes with the report; any
                // exception stops the scan of the remaining processes.
                if (ex.GetType().Name != ck.aib(1495866819))
                {
                    var dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                { ck.aib(1495862007), ck.aib(1495866879)}
                };
                SentryApi.SendException(new AnotherException(2, ex, dictionary));
                }
                else
                {
                    var dictionary = new System.Collections.Generic.Dictionary<string, string>()
                {
                { ck.aib(1495862007), ck.aib(1495866787)}
                };
                    SentryApi.SendException(new AnotherException(2, ex, dictionary));
                }
            }
        }

        /// <summary>
        /// Frees every loaded module in this process whose name matches, pausing 500 ms after each.
        /// </summary>
        public static void UnloadModule(string moduleName)
        {
            try
            {
                foreach (ProcessModule mods in Process.GetCurrentProcess().Modules)
                {
                    if (mods.ModuleName == moduleName)
                    {
                        FreeLibrary(mods.BaseAddress);
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }
            catch (Exception exception)
            {
                SentryApi.SendException(new AnotherException(0, exception));
            }
        }

        /// <summary>
        /// Returns false and closes the launcher while a game client is still running; otherwise it
        /// kills matching engine processes and returns true.
        /// </summary>
        public bool GameExitInfo()
        {
            if (CheckClientRun())
            {
                RegionManager.ErrorMessageBox(ERROR_TYPE.CLIENT_VER_OLD);
                CloseLauncher();
                return false;
            }
            ProcessKill();
            return true;
        }


        void InitializeWebView()
        {
            UpdateBase updateBase = new UpdateBase();
            // A true result from the update dialog restarts the launcher, which ends this process
            // before CefSharp is set up.
            if (updateBase.ShowDialog() == true)
            {
                System.Threading.Thread.Sleep(100);
                RestartLauncher();
            }

            try
            {
                // Cef.Initialize is done once per process, before any browser is created; if it
                // fails, the launcher cannot run and closes.
                Cef.Initialize(new CefSharp.Wpf.CefSettings());
            }
            catch (Exception e )
            {
                RegionManager.ErrorMessageBox(ERROR_TYPE.UPDATE_FILE_CORRUPTED,4);
                SentryApi.SendException(new FileException(ERROR_TYPE.UPDATE_FILE_CORRUPTED, e, ck.aib(1495866801)));
                CloseLauncher();
            }
        }


        public void RestartLauncher()
        {
            System.Diagnostics.ProcessStartInfo Info = new System.Diagnostics.ProcessStartInfo(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            Info.CreateNoWindow = true;
            Info.UseShellExecute = false;
            try
            {
                // If the first start-up argument contains the URI scheme, the new process gets a
                // fresh scheme URI carrying the current Unix time in milliseconds. With no
                // arguments the index throws, the catch swallows it, and the restart carries no
                // arguments.
                if (AppBase.appData.arg.Args[0].Contains(LauncherConfig.URI_SCHEME))
                {
                    Info.Arguments = LauncherConfig.URI_SCHEME + ck.aib(1495866780) + DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString() + ck.aib(1495861822);
                }
            }
            catch { }
            System.Diagnostics.Process.Start(Info);
            CloseLauncher();
        }
    }
}
