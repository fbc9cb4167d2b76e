/*
 * Sends GET or form POST requests and reports each finished response to OnHttpRequest subscribers
 * together with the caller's id, then disposes the request.
 */
using System.Collections;

using UnityEngine;

public class WWWManager : Singleton<WWWManager> {

    public delegate void HttpRequestDelegate(int id, WWW www);
    public event HttpRequestDelegate OnHttpRequest;

    public void get(int id, string url) {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(id, www));
    }

    public void post(int id, string url, System.Collections.Generic.IDictionary<string, string> data) {

        WWWForm form = new WWWForm();
        // Each dictionary entry becomes one form field.
        foreach (System.Collections.Generic.KeyValuePair<string, string> post_arg in data) {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(id, www));
    }

    private IEnumerator WaitForRequest(int id, WWW www) {
        yield return www;

        bool hasCompleteListener = OnHttpRequest != null;
        if (hasCompleteListener) {
            OnHttpRequest(id, www);
        }
        // Disposal follows the event, so handlers must read the response before they return.
        www.Dispose();
    }

}
