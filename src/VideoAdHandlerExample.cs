/*
 * Wraps the mediation handler's rewarded video with static callbacks. ShowRewardVideo(cb) shows an
 * ad only when one is loaded and otherwise asks the handler to load one. The three-argument form
 * stores the callbacks, subscribes to the reward and close events, and shows the ad. A reward runs
 * the completion callback and clears all three; closing unsubscribes both handlers.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class VideoAdHandlerExample : MonoBehaviour
{
    static Action callBack;
    static Action failedCallback;
    static Action startCallback;

    public static void ShowRewardVideo(Action cb)
    {
        if (IsRewardedVideoAvailable())
        {
            ShowRewardVideo(cb, null, null);
        }
        else if (CG_MediationHandler.Instance != null)
        {
            CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// Unlike the one-argument form, this does not check availability or a null Instance, so
    /// callers must confirm IsRewardedVideoAvailable first.
    /// </summary>
    public static void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
    {
        callBack = onComplete;
        failedCallback = onFail;

        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += OnVideoClosed;
        CG_MediationHandler.Instance.ShowRewardBasedVideo();
        if (onStart != null)
        {
            startCallback = onStart;
        }
    }

    /// <summary>
    /// Unsubscribing on close keeps the next show from adding a second handler and running a
    /// callback twice.
    /// </summary>
    static void OnVideoClosed(object sender, EventArgs args)
    {
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= OnVideoClosed;
        print("VideAdhandler: -OnVideoCompleted");
    }

    static void OnStartCallback(string value)
    {
        if (startCallback != null)
        {
            startCallback();
        }

        startCallback = null;
    }

    static void OnVideoCompleted(object sender, Reward args)
    {
        if (callBack != null)
        {
            callBack();
        }

        // Clearing after the call keeps a later reward from running a stale callback.
        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    static void OnVideoFailed(string name)
    {
        if (failedCallback != null)
        {
            failedCallback();
        }

        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    public static bool IsRewardedVideoAvailable()
    {
        bool result = false;
        if (CG_MediationHandler.Instance != null)
        {
            result = CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded();
        }

        return result;
    }
}
