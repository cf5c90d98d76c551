using System.Collections.Generic;
using UnityEngine;

namespace XHttp
{
    /// <summary>
    /// One request: its answer's bytes, its status (200, the HTTP error code, or -1 with no
    /// answer), the caller's userData and the WWW doing it.
    /// </summary>
    public class RequestState
    {
        public List<byte> bytes = new List<byte>();
        public int status = 0;
        public object userData;
        public WWW wwwResponse;
    }
}
