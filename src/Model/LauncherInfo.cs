/*
 * Holds the launcher part of an API result: a file URL, a file list and an app version.
 * Newtonsoft.Json maps the snake_case JSON names onto the properties. The file list arrives as one
 * string rather than a JSON array, so splitting it is left to the caller.
 */
using Newtonsoft.Json;

namespace LauncherBase.Model
{
    public class LauncherInfo
    {
        private string _file_url;

        [JsonProperty(PropertyName = "file_url")]
        public string File_url
        {
            get
            {
                return _file_url;
            }
            set
            {
                _file_url = value;
            }
        }

        private string _file_list;

        [JsonProperty(PropertyName = "file_list")]
        public string File_list
        {
            get
            {
                return _file_list;
            }
            set
            {
                _file_list = value;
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
    }
}
