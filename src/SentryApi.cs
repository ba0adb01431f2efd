/*
 * Sends an exception to Sentry with each Data entry as a tag; the SDK is initialized on first use
 * from SENTRY_DSN and then kept for the process.
 */
using System;
using System.Collections;
using Sentry;

namespace LauncherBase
{
    public class SentryApi
    {
        static IDisposable sentry;

        public static void SendException(Exception exception)
        {
            try
            {
                if (sentry == null && !string.IsNullOrEmpty(LauncherConfig.SENTRY_DSN))
                {
                    sentry = SentrySdk.Init(LauncherConfig.SENTRY_DSN);
                }
                SentrySdk.WithScope(scope =>
                {
                    // Values go through Convert.ToString, so a null value becomes an empty tag.
                    foreach (DictionaryEntry tag in exception.Data)
                    {
                        scope.SetTag(tag.Key.ToString(), Convert.ToString(tag.Value));
                    }
                    SentrySdk.CaptureException(exception);
                });
            }
            catch (Exception ex)
            {
                // Errors while reporting are only printed and never reach the caller.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
