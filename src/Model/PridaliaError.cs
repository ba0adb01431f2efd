/*
 * Holds the error object of an API reply as three strings, code, description and type, read from
 * camelCase JSON names by Newtonsoft.Json. Each is kept as text, so a numeric error code is not
 * parsed here, and a property missing from the JSON stays null.
 */
using Newtonsoft.Json;

namespace LauncherBase.Model
{
    public class PridaliaError
    {
        private string _errorCode;

        [JsonProperty(PropertyName = "errorCode")]
        public string ErrorCode
        {
            get
            {
                return _errorCode;
            }
            set
            {
                _errorCode = value;
            }
        }

        private string _errorDescription;

        [JsonProperty(PropertyName = "errorDescription")]
        public string ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
            set
            {
                _errorDescription = value;
            }
        }

        private string _errorType;

        [JsonProperty(PropertyName = "errorType")]
        public string ErrorType
        {
            get
            {
                return _errorType;
            }
            set
            {
                _errorType = value;
            }
        }
    }
}
