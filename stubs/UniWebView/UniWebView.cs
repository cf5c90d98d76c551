// Stands in for the UniWebView plugin (a native web view over the game): no browser here. The view
// keeps its frame, the url it was asked to load and whether it is shown; the host part delivers a
// page's message (a "uniwebview://path?key=value&..." url, as the page would send it) with
// ReceivePageMessage. UniWebViewTransitionEdge is declared in src/UniWebViewEnums.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate bool ShouldCloseDelegate(UniWebView webView);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);

#pragma warning disable 0067 // a browser would raise these: none here
    public event PageFinishedDelegate OnPageFinished;
    public event ShouldCloseDelegate OnShouldClose;
#pragma warning restore 0067
    public event MessageReceivedDelegate OnMessageReceived;

    public Rect Frame { get; set; }
    public string Url { get; private set; }
    public bool Shown { get; private set; }

    public void Load(string url, bool skipEncoding)
    {
        Url = url;
    }

    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration, Action completionHandler)
    {
        Shown = true;
        if (completionHandler != null) completionHandler();
    }

    public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration, Action completionHandler)
    {
        Shown = false;
        if (completionHandler != null) completionHandler();
    }

    /// <summary>Host part: the page sends a message url to the view.</summary>
    public void ReceivePageMessage(string url)
    {
        if (OnMessageReceived != null) OnMessageReceived(this, new UniWebViewMessage(url));
    }
}

public struct UniWebViewMessage
{
    public string Path { get; private set; }
    public Dictionary<string, string> Args { get; private set; }

    public UniWebViewMessage(string rawMessage) : this()
    {
        Args = new Dictionary<string, string>();
        int s = rawMessage.IndexOf("://", StringComparison.Ordinal);
        string rest = s < 0 ? rawMessage : rawMessage.Substring(s + 3);
        int q = rest.IndexOf('?');
        Path = Uri.UnescapeDataString(q < 0 ? rest : rest.Substring(0, q));
        if (q < 0) return;
        foreach (string pair in rest.Substring(q + 1).Split('&'))
        {
            if (pair.Length == 0) continue;
            int e = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(e < 0 ? pair : pair.Substring(0, e));
            Args[key] = e < 0 ? "" : Uri.UnescapeDataString(pair.Substring(e + 1).Replace('+', ' '));
        }
    }
}
