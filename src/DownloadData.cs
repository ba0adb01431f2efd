/*
 * Describes a pending launcher update, a base URL, a comma-separated file list and a version, and
 * downloads it. API fills the fields, and UpdateBase calls Download on a worker thread with a
 * progress callback.
 */
using System;
using System.IO;
using System.Net;

namespace LauncherBase
{
    public class DownloadData
    {
        public string file_url;
        public string file_list;
        public string app_version;

        public string[] GetFiles()
        {
            // Empty entries are dropped but blank ones are not: "a.dll, ,b.txt" gives three
            // entries, the middle one a single space.
            return file_list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // Downloads each file of file_list from file_url into folder; a file that it replaces keeps
        // the prefix that MainLauncher.DeleteLauncherFiles removes at the next start.
        public bool Download(string folder, Action<int> progress)
        {
            try
            {
                string[] files = GetFiles();
                using (WebClient client = new WebClient())
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        string name = files[i].Trim();
                        byte[] data = client.DownloadData(file_url.TrimEnd('/') + "/" + name);
                        string path = Path.Combine(folder, name);
                        if (File.Exists(path))
                        {
                            // Deleting first lets Move succeed when an older renamed copy is still
                            // there; File.Delete does nothing if it is absent.
                            string old = Path.Combine(folder, ck.aib(3003682326L) + name);
                            File.Delete(old);
                            File.Move(path, old);
                        }
                        File.WriteAllBytes(path, data);
                        // Reports files done so far, 1 through files.Length, which UpdateBase uses
                        // as the bar value.
                        progress(i + 1);
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                // Any failure stops the loop, leaving files before it already replaced, and
                // returns false.
                SentryApi.SendException(new FileException(ERROR_TYPE.UPDATE_FILE_CORRUPTED, exception, file_url));
                return false;
            }
        }
    }
}
