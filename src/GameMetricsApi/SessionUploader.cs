/*
 * A coroutine that saves the current session to disk and uploads every saved session in ordinal
 * name order. Files stay on disk until the server accepts them, so sessions that failed earlier
 * are retried on the next upload. The public fields report the outcome once the coroutine ends.
 */
using System.Collections;
using System.IO;
using GameCommon;

namespace GameMetricsApi
{
    public class SessionUploader
    {
        public enum Result { Success, ConnectivityError, ServerError }

        public bool uploadSuccessful;
        public Result uploadResult;
        public INetworkResponse lastFailureResponse;

        private readonly API api;
        private readonly string directoryName;

        public SessionUploader(API api, string directoryName)
        {
            this.api = api;
            this.directoryName = directoryName;
        }

        public IEnumerator UploadSession()
        {
            // fileId is fixed per API instance, so saving again overwrites the same file rather
            // than adding a second copy.
            string path = Path.Combine(DeviceUtils.GetDataDirectory(directoryName), "session_" + api.fileId + ".json");
            File.WriteAllText(path, api.SessionJson());
            IEnumerator upload = UploadSavedSessions();
            // Forwards each step of the inner upload, so the runner advances it frame by frame.
            while (upload.MoveNext())
            {
                yield return upload.Current;
            }
        }

        public IEnumerator UploadSavedSessions()
        {
            string[] files = Directory.GetFiles(DeviceUtils.GetDataDirectory(directoryName), "session_*.json");
            // An ordinal sort gives the same order on every machine and culture.
            System.Array.Sort(files, System.StringComparer.Ordinal);
            foreach (string file in files)
            {
                INetworkResponse response = api.Post("upload", File.ReadAllText(file));
                yield return null;
                // Stops at the first failure, leaving that file and the rest for a later attempt.
                if (!response.ok)
                {
                    uploadSuccessful = false;
                    uploadResult = response.connectivityError ? Result.ConnectivityError : Result.ServerError;
                    lastFailureResponse = response;
                    yield break;
                }
                File.Delete(file);
            }
            // Reached only when every file was accepted, including when there were none.
            uploadSuccessful = true;
            uploadResult = Result.Success;
        }
    }
}
