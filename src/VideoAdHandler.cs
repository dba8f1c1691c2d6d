using UnityEngine;

using Soomla.Store;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent bridge to the rewarded video of CG_MediationHandler. Callbacks are static, so one
/// request at a time.
/// </summary>
public class VideoAdHandler : MonoBehaviour
{
    public static VideoAdHandler Instance;

    static Action callBack;
    static Action failedCallback;
    static Action startCallback;


    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Show Reward Video
    /// </summary>
    /// <param name="cb">A void function</param>
    public  void ShowRewardVideo(Action cb)
    {
        // If no ad is loaded, cb is dropped and a load is requested once the mediation handler
        // exists; the caller is not notified.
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
    /// Show Reward Video
    /// </summary>
    /// <param name="onComplete">A void function to be executed when the video is watched completed</param>
    /// <param name="onFail">A void function to be executed when the video available but fail to be displayed for some reasons (connection, etc.)</param>
    /// <param name="onStart">A void function to be executed when the video starts playing</param>
 
    public  void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
    {
        if (IsRewardedVideoAvailable())
        {
            // Callbacks are stored before Show so a quick reward event still finds them. onStart
            // only replaces startCallback when non-null.
            callBack = onComplete;
            failedCallback = onFail;

            // Handlers are added on every show and removed only in OnVideoClosed, so a show that
            // never closes leaves them attached.
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded += OnVideoCompleted;
            CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed += OnVideoClosed;
            CG_MediationHandler.Instance.ShowRewardBasedVideo();
            if (onStart != null)
            {
                startCallback = onStart;
            }

            

        }
        else if (CG_MediationHandler.Instance != null)
        {
            CG_MediationHandler.Instance.RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// Detaches both handlers and preloads the next ad. Stored callbacks are not cleared here.
    /// </summary>
    void OnVideoClosed(object sender, EventArgs args)
    {
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdRewarded -= OnVideoCompleted;
        CG_MediationHandler.Instance.rewardBasedVideo.OnAdClosed -= OnVideoClosed;
        CG_MediationHandler.Instance.RequestRewardBasedVideo();
        print("VideAdhandler: -OnVideoCompleted");
    }

    void OnStartCallback(string value)
    {
        if (startCallback != null)
        {
            startCallback();
        }

        startCallback = null;
    }

    /// <summary>
    /// Runs the completion callback at most once, then clears all three.
    /// </summary>
    void OnVideoCompleted(object sender, Reward args)
    {

        if (callBack != null)
        {
            callBack();
        }

        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    void OnVideoFailed(string name)
    {
        if (failedCallback != null)
        {
            failedCallback();
        }

        callBack = null;
        failedCallback = null;
        startCallback = null;
    }

    /// <summary>
    /// Returns false while the mediation handler does not exist yet.
    /// </summary>
    public bool IsRewardedVideoAvailable()
    {
		bool result = false;
		if(CG_MediationHandler.Instance != null)
		{
            result = CG_MediationHandler.Instance.rewardBasedVideo.IsLoaded();
		}

        return result;
    }

   



}
