/*
 * Fetches JSON from the branch and patch APIs and copies chosen fields into LauncherConfig and
 * MainLauncher state. Every call goes through Request, which turns any failure into a Sentry
 * report and a null, so each caller only checks for null before reading Result. The patch-API
 * calls read LauncherConfig.PATCHAPI_URL, which GetHostAPIData overwrites, so calling it first
 * points them at the address the branch API names.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using LauncherBase.Model;
using Newtonsoft.Json;

namespace LauncherBase
{
    public class API
    {
        /// <summary>
        /// Compared with the response's Status; any other value, such as 500, makes Request report
        /// and return null.
        /// </summary>
        public const int STATUS_SUCCESS = 200;

        // Asks url for a PridaliaApiResponse; a failed request, a status other than success or
        // an error in the answer is reported through SentryApi and gives null.
        PridaliaApiResponse Request(string url)
        {
            try
            {
                string body;
                using (WebClient client = new WebClient() { Encoding = Encoding.UTF8 })
                {
                    body = client.DownloadString(url);
                }
                // A non-JSON body makes DeserializeObject throw, and a body that deserializes to
                // null makes the next line throw; both end in the catch below, reported with the
                // url as message.
                PridaliaApiResponse response = JsonConvert.DeserializeObject<PridaliaApiResponse>(body);
                if (response.Status == STATUS_SUCCESS && response.Error == null && response.Result != null)
                {
                    return response;
                }
                // Reached when an answer arrived but failed the check above, e.g. status 200 with
                // an error object; the response's ToString becomes the inner exception's message.
                var tags = new Dictionary<string, string>() { { "url", url }, { "status", response.Status.ToString() } };
                if (response.Error != null)
                {
                    tags.Add("errorCode", response.Error.ErrorCode);
                    tags.Add("errorDescription", response.Error.ErrorDescription);
                }
                SentryApi.SendException(new AnotherException(1, new Exception(response.ToString()), tags));
            }
            catch (Exception exception)
            {
                SentryApi.SendException(new AnotherException(1, exception, url));
            }
            return null;
        }

        // The branch API names the patch API's address in result.games.
        public void GetHostAPIData()
        {
            PridaliaApiResponse response = Request(LauncherConfig.GetBranchAPI_URL());
            if (response != null && !string.IsNullOrEmpty(response.Result.games))
            {
                LauncherConfig.PATCHAPI_URL = response.Result.games;
            }
        }

        // The patch API's launcher when its version is not this launcher's, else null.
        LauncherInfo GetNewLauncher()
        {
            PridaliaApiResponse response = Request(LauncherConfig.PATCHAPI_URL);
            // Plain string equality, so any different version, older or newer, counts as new, and
            // "1.0" differs from "1.0.0".
            if (response != null && response.Result.Launcher != null && response.Result.Launcher.App_version != LauncherConfig.VERSION_TEXT)
            {
                return response.Result.Launcher;
            }
            return null;
        }

        public void OnlyCheckLauncherVersion()
        {
            LauncherInfo launcher = GetNewLauncher();
            if (launcher != null)
            {
                // Fills the shared downloadData that UpdateBase reads; on matching versions
                // nothing is written, so app_version keeps its old value, null on a fresh
                // DownloadData.
                LauncherConfig.downloadData.file_url = launcher.File_url;
                LauncherConfig.downloadData.file_list = launcher.File_list;
                LauncherConfig.downloadData.app_version = launcher.App_version;
            }
        }

        public void CheckLauncherVersion()
        {
            if (GetNewLauncher() != null)
            {
                // A mismatch shows the corrupted-update error and closes the launcher; a failed
                // request gives null and lets it go on.
                RegionManager.ErrorMessageBox(ERROR_TYPE.UPDATE_FILE_CORRUPTED);
                MainLauncher.Instance.CloseLauncher();
            }
        }

        public void GetGameVersionAPIData()
        {
            PridaliaApiResponse response = Request(LauncherConfig.PATCHAPI_URL);
            if (response != null && response.Result.Game != null)
            {
                // Only lastVersion changes; on any failure the previous value stays.
                MainLauncher.gameData.lastVersion = response.Result.Game.App_version;
            }
        }
    }
}
