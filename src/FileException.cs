/*
 * Exception tagged with an ERROR_TYPE name, which SentryApi sends as the error_type tag.
 */
using System;

namespace LauncherBase
{
    public class FileException : Exception
    {
        public FileException(ERROR_TYPE type, Exception inner, string text)
            : base(text, inner)
        {
            Data["error_type"] = type.ToString();
        }
    }
}
