/*
 * HTTP helper built on Unity's WWW: a lazily created singleton that runs each request in a
 * coroutine. get and post report completion through the OnHttpRequest event with the caller's id,
 * then dispose the response. SendPost is a coroutine the caller starts itself. It shows the
 * loading indicator, attaches the shared session cookie and polls with a timeout. On success it
 * runs the supplied PacketCallBack coroutine to handle the response.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System;

public class WWWHelper : MonoBehaviour {
  public delegate void HttpRequestDelegate (int id, WWW www);
  public delegate IEnumerator PacketCallBack(WWW www, NetWork_script.FunctionDelegate funcCallback, object param);

  private int requestId;

  public UISlider mProgressBar;
  public UILabel mLabel_persent;
  private static WWWHelper current;
  
  /// <summary>
  /// Seconds SendPost waits before giving up, accumulated from frame delta time.
  /// </summary>
  private float timeOut = 10.0f;

  public event HttpRequestDelegate OnHttpRequest;

  public static WWWHelper Instance
  {
    get
    {
      // On first access, the component is created on a new GameObject named WWWHelper; later calls
      // return the same component.
      if (current == null)
      {
        GameObject g = new GameObject();
        g.name = "WWWHelper";
        current = g.AddComponent(typeof(WWWHelper)) as WWWHelper;
      }
  		return current;
    }
  }
  
  public void initWWWHelper(UISlider progressBar, UILabel labelPersent)
  {
    mProgressBar = progressBar;
    mLabel_persent = labelPersent;
  }

  public void get(int id, string url)
  {
    WWW req = new WWW(url);
    StartCoroutine(WaitForRequest(id, req));
  }
 
  public void post(int id, string url, IDictionary<string,string> data)
  { 
    WWWForm form = new WWWForm();
    foreach(KeyValuePair<string, string> post_arg in data)
    {
      form.AddField(post_arg.Key, post_arg.Value);
    }
    Dictionary<string,string> headers = form.headers;
    byte[] rawData = form.data;
    // Every request here asks the server to close the connection after responding.
    headers["Connection"] = "close";
    WWW www = new WWW(url, rawData, headers);

    StartCoroutine(WaitForRequest(id, www));
  }

  public void post(int id, string url, IDictionary<string, string> data, string cookie)
  {
    WWWForm form = new WWWForm();
    foreach (KeyValuePair<string, string> post_arg in data)
    {
      form.AddField(post_arg.Key, post_arg.Value);
    }
    Dictionary<string, string> headers = form.headers;
    byte[] rawData = form.data;
    headers["Connection"] = "close";
    headers["Cookie"] = cookie;
    WWW www = new WWW(url, rawData, headers);
    
    StartCoroutine(WaitForRequest(id, www));
  }
  
  private IEnumerator WaitForRequest(int id, WWW www)
  {
    yield return www;

    // check for errors
    bool hasCompleteListener = OnHttpRequest != null;

    if (hasCompleteListener) 
    {
      OnHttpRequest(id, www);
    }
    
    // Disposed right after the event returns, so handlers must read the response synchronously.
    www.Dispose ();
  }

  public IEnumerator SendPost(string url, IDictionary<string, string> data, PacketCallBack callback, NetWork_script.FunctionDelegate funcCallback, object param = null, bool indicatorFlag = true)
  {
    SceneBase.Instance.showLoading(true);

    WWWForm form = new WWWForm();

    if (data != null)
    {
      foreach (KeyValuePair<string, string> post_arg in data)
      {
        form.AddField(post_arg.Key, post_arg.Value);
      }
    }
    else
    {
      // With no data, a placeholder field is posted.
      form.AddField("null", "null");
    }
    
    Dictionary<string,string> headers = form.headers;
    byte[] rawData = form.data;
    Debug.Log("URL:" + url);
    headers["Connection"] = "close";

    if (mSessionCookie != null)
    {
      headers["Cookie"] = mSessionCookie;
    }

    WWW www = new WWW(url, rawData, headers);

    using (www)
    {
      float timer = 0.0f;
      // Polls each frame. After timeOut seconds it hides the loading indicator and ends without
      // calling back.
      while (!www.isDone)
      {
        if (timer > timeOut)
        {
          Debug.LogError("Connection Timeout !!");
          SceneBase.Instance.showLoading(false);
          yield break;
        }
        timer += Time.deltaTime;
        yield return null;
      }
      yield return www;

      // check for errors 
      if (www.error == null)
      {
        // The callback coroutine is awaited before the loading indicator is hidden.
        yield return StartCoroutine(callback(www, funcCallback, param));
      }
      else
      {
        SceneBase.Instance.showLoading(false);
        // On an HTTP error, the indicator is hidden and an exception ends the coroutine.
        throw new Exception("SendPost Exception : " + www.error);
      }

      SceneBase.Instance.showLoading(false);
    }

  }

  /// <summary>
  /// Session cookie shared by all SendPost calls; it is sent only when it is non-null.
  /// </summary>
  public static string mSessionCookie;
}
