/*
 * Exception carrying a numeric code and optional string tags in Data, which
 * SentryApi.SendException sends as report tags.
 */
using System;
using System.Collections.Generic;

namespace LauncherBase
{
    public class AnotherException : Exception
    {
        public AnotherException(int code, Exception inner, string text = null)
            : base(text ?? inner.Message, inner)
        {
            Data["code"] = code.ToString();
        }

        public AnotherException(int code, Exception inner, Dictionary<string, string> tags)
            : this(code, inner)
        {
            // A tag named code overwrites the code set by the chained constructor.
            foreach (var tag in tags)
            {
                Data[tag.Key] = tag.Value;
            }
        }
    }
}
