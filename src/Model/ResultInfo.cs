/*
 * Is the result object of an API reply, carrying launcher data and game data as nested objects
 * read by Newtonsoft.Json. The games member is different: it is a plain string, so whatever the
 * JSON holds under that name must be a string value and is not parsed here.
 */
using Newtonsoft.Json;

namespace LauncherBase.Model
{
    public class ResultInfo
    {
        private LauncherInfo _launcher;

        [JsonProperty(PropertyName = "launcher")]
        public LauncherInfo Launcher
        {
            get
            {
                return _launcher;
            }
            set
            {
                _launcher = value;
            }
        }

        private GameInfo _game;

        [JsonProperty(PropertyName = "game")]
        public GameInfo Game
        {
            get
            {
                return _game;
            }
            set
            {
                _game = value;
            }
        }

        private string _games;

        [JsonProperty(PropertyName = "games")]
        public string games
        {
            get
            {
                return _games;
            }
            set
            {
                _games = value;
            }
        }
    }
}
