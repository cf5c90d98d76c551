namespace XHttp
{
    /// <summary>
    /// A file to fetch: url = uri + filePath (+ md5 for versioned files), its md5 and size.
    /// </summary>
    public class DownloadInfo
    {
        public string uri;
        public string filePath;
        public string url;
        public string md5;
        public long contentSize;
    }
}
