using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;

namespace XHttp
{
    /// <summary>
    /// GET requests through WWW, each on its own coroutine.
    /// </summary>
    public class HttpRequestManager : PersistentSingleton<HttpRequestManager>
    {
        public static HttpRequestManager GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// onProgress(state, percent, percent, 100) each frame while pending and once done; then onError with the
        /// status, or onSuccess with the bytes.
        /// </summary>
        public void Get(string url, Action<RequestState> onSuccess, Action<RequestState> onError, Action<RequestState, int, long, long> onProgress, object userData)
        {
            RequestState state = new RequestState();
            state.userData = userData;
            StartCoroutine(request(url, state, onSuccess, onError, onProgress));
        }

        IEnumerator request(string url, RequestState state, Action<RequestState> onSuccess, Action<RequestState> onError, Action<RequestState, int, long, long> onProgress)
        {
            WWW www = new WWW(url);
            state.wwwResponse = www;
            while (true)
            {
                // isDone is read first, so the last report, once done, gives the full progress.
                bool done = www.isDone;
                if (onProgress != null)
                {
                    int percent = (int)(www.progress * 100);
                    onProgress(state, percent, percent, 100);
                }
                if (done)
                    break;
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                state.status = errorStatus(www.error);
                if (onError != null)
                    onError(state);
            }
            else
            {
                state.status = 200;
                state.bytes = new List<byte>(www.bytes);
                if (onSuccess != null)
                    onSuccess(state);
            }
        }

        // WWW's error starts with the HTTP code when the server answered ("404 Not Found").
        private static int errorStatus(string error)
        {
            int end = 0;
            while (end < error.Length && char.IsDigit(error[end]))
                end++;
            int status;
            if (end > 0 && int.TryParse(error.Substring(0, end), out status))
                return status;
            return -1;
        }
    }
}
