using System;
using System.Collections;
using UnityEngine;

namespace Core.Resource
{
    /// <summary>
    /// Reads text files through WWW (the read-only directory may sit inside the package), handing
    /// the text on, empty when the file is absent.
    /// </summary>
    public class FileHandleSample : PersistentSingleton<FileHandleSample>
    {
        public void readFileStringAboutReadOnly(string path, Action<object> callback)
        {
            StartCoroutine(readFileString(FileUtil.GetWWWPath(FileUtil.GetReadOnlyPath(path)), callback));
        }

        public void readFileStringAboutWrite(string path, Action<object> callback)
        {
            StartCoroutine(readFileString(FileUtil.GetWWWPath(FileUtil.GetWritePath(path)), callback));
        }

        IEnumerator readFileString(string url, Action<object> callback)
        {
            WWW loader = new WWW(url);
            yield return loader;
            string text = loader.text;
            if (text == null)
                text = string.Empty;
            callback(text);
        }
    }
}
