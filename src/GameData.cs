/*
 * Per-client run state plus installed and latest game versions; run maps each client index, from
 * 0, to ready or running.
 */
using System.Collections.Generic;

namespace LauncherBase
{
    public enum _RUN
    {
        ready,
        running
    }

    public struct GameData
    {
        public Dictionary<int, _RUN> run;
        public bool dx11;
        public string path;
        public string file;
        public string curVersion;
        public string lastVersion;
    }
}
