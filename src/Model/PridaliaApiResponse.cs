/*
 * Is the top-level shape of an API reply: a numeric status, a result holding launcher and game
 * data, and an error object. Newtonsoft.Json fills it by the lowercase JSON names, and a field
 * absent from the reply leaves its property at its default (0 or null). ToString serialises it
 * back to one-line JSON, which suits logging a whole reply.
 */
using Newtonsoft.Json;

namespace LauncherBase.Model
{
    public class PridaliaApiResponse
    {
        private int _status;

        [JsonProperty(PropertyName = "status")]
        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        private ResultInfo _result;

        [JsonProperty(PropertyName = "result")]
        public ResultInfo Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }
        private PridaliaError _error;

        [JsonProperty(PropertyName = "error")]
        public PridaliaError Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, Formatting.None);
        }
    }
}
