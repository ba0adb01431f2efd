using System;

namespace LauncherBase
{
    public class FileException : Exception
    {
        public ERROR_TYPE type;

        public FileException(ERROR_TYPE type, Exception inner, string text)
            : base(text, inner)
        {
            this.type = type;
            Data["error_type"] = type.ToString();
        }
    }
}
