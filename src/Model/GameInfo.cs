/*
 * Holds the game part of an API result. Newtonsoft.Json maps the snake_case JSON names file_size,
 * app_version and gamefile_url onto these properties. All three are kept as strings, so any
 * numeric parsing of the size or comparison of versions happens elsewhere.
 */
using Newtonsoft.Json;

namespace LauncherBase.Model
{
    public class GameInfo
    {
        private string _file_size;

        [JsonProperty(PropertyName = "file_size")]
        public string File_size
        {
            get
            {
                return _file_size;
            }
            set
            {
                _file_size = value;
            }
        }


        private string _app_version;

        [JsonProperty(PropertyName = "app_version")]
        public string App_version
        {
            get
            {
                return _app_version;
            }
            set
            {
                _app_version = value;
            }
        }

        private string _gamefile_url;

        [JsonProperty(PropertyName = "gamefile_url")]
        public string Gamefile_URL
        {
            get
            {
                return _gamefile_url;
            }
            set
            {
                _gamefile_url = value;
            }
        }
    }
}
