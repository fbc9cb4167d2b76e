/*
 * Posts a message with an image to Twitter through AndroidTwitterManager, initialising it with the
 * configured consumer key and secret in Start. TwitterPostSend either posts right away or, if the
 * user is not yet authenticated, stores the message and texture and starts authentication. The
 * auth callback then replays the stored post. A busy flag drops new requests until a callback
 * clears it, and the post result is passed to OnTwitterPostSuccess.
 */
using System;
using SA.Common.Pattern;
using TwitterKit.Unity;
using UnityEngine;

public class TwitterManager : Singleton<TwitterManager> {
    private string mShareMessage = string.Empty;
    public Action<bool> OnTwitterPostSuccess;

    bool mIsTwitterAuntifivated = false;
    /// <summary>
    /// True while a post is waiting for authentication, so that OnTwitterAuth resends mShareMessage
    /// and mShareTexture.
    /// </summary>
    bool mIsPosting = false;
    Texture2D mShareTexture;

    /// <summary>
    /// Set while an auth or post request is outstanding; while it is set, TwitterPostSend ignores
    /// calls.
    /// </summary>
    bool mIsPostingFlag = false;
    TwitterSession mSession;
    void Awake()
    {
        
    }
    void OnEnable()
    {
        // These subscriptions are removed in OnDisable so a disabled manager gets no callbacks.
        AndroidTwitterManager.Instance.OnTwitterInitedAction += OnTwitterInit;
        AndroidTwitterManager.Instance.OnAuthCompleteAction += OnTwitterAuth;
        AndroidTwitterManager.Instance.OnPostingCompleteAction += OnTwitterPost;
    }

    void OnDisable()
    {
        if(AndroidTwitterManager.Instance == null )
        {
            return;
        }
        AndroidTwitterManager.Instance.OnTwitterInitedAction -= OnTwitterInit;
        AndroidTwitterManager.Instance.OnAuthCompleteAction -= OnTwitterAuth;
        AndroidTwitterManager.Instance.OnPostingCompleteAction -= OnTwitterPost;
    }

    // Use this for initialization
    void Start () {
        AndroidTwitterManager.Instance.Init(
            TwitterKit.Unity.Settings.TwitterSettings.ConsumerKey,
            TwitterKit.Unity.Settings.TwitterSettings.ConsumerSecret);
    }

    public void TwitterPostSend(string message, Texture2D tex)
    {
        if (mIsPostingFlag)
            return;

        mIsPostingFlag = true;
        if (!mIsTwitterAuntifivated)
        {
            mIsPosting = true;
            mShareMessage = message;
            mShareTexture = tex;
            AndroidTwitterManager.Instance.AuthenticateUser();
        }
        else
            AndroidTwitterManager.Instance.Post(message, tex);
    }

    private void OnTwitterInit(TWResult res)
    {
        mIsPostingFlag=false;

        if (res.IsSucceeded)
        {
            Debug.Log("Twitter Init");
        }
        else
        {
            Debug.Log("Twitter Init Fail");
        }
        
    }

    void OnTwitterAuth(TWResult res)
    {
        Debug.Log("OnTwitterAuth : "+res.IsSucceeded);
        // This must be cleared before the resend below, or TwitterPostSend's guard would return
        // without posting.
        mIsPostingFlag = false;
        if (res.IsSucceeded)
        {
            mIsTwitterAuntifivated = true;

            if (mIsPosting)
            {
                mIsPosting = false;
                // Authentication has now succeeded, so this call goes straight to Post.
                TwitterPostSend(mShareMessage, mShareTexture);
            }
        }
    }

    void OnTwitterPost(TWResult res)
    {
        Debug.Log("OnTwitterPost : " + res.IsSucceeded);
        if (OnTwitterPostSuccess != null)
            OnTwitterPostSuccess(res.IsSucceeded);
        mIsPostingFlag = false;
    }
}
