/*
 * Keeps one persistent timer that runs a single queued action after a delay. Reset(action, delay)
 * queues the action and zeroes loadingTime; Update adds frame time until delayBeforeAction is
 * reached, then clears the queue and runs the action; Reset() drops it. The queue is static, so a
 * later Reset(action, delay) replaces any action still pending.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using EasyMobile;
using Soomla.Store;
using Soomla.Store.Compression;
namespace elvara
{
    public class TimerManager : MonoBehaviour
    {
        public static TimerManager instance = null;
        public static Action delayedAction;
        public static float delayBeforeAction = 0;
        public float maxDelayTime = 0;
        public float loadingTime = 0;
        public static bool isLeaveApp = false;
        public static DateTime timeLeaveApp;
        void Awake()
        {
            // The first instance persists across scenes; any later copy destroys its whole
            // GameObject.
            if(instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);
            }
            else if(instance != null)
                Destroy(gameObject);
        } 

        /// <summary>
        /// Runs the pending action once, delayBeforeAction seconds after it was queued.
        /// </summary>
        void Update()
        {
            if (delayedAction == null)
                return;
            // Frame time accrues only while an action is pending.
            loadingTime += Time.deltaTime;
            if (loadingTime >= delayBeforeAction)
            {
                // The action is copied before Reset, so it can queue a new action without that one
                // being cleared afterwards.
                Action action = delayedAction;
                Reset();
                action();
            }
        }
       
        public TimeSpan GetTimeInternetAvailable()
        {
            TimeSpan result = new TimeSpan(0, 0, 0);

            var time = UniversalTimeFetcher.Instance.GetCurrentTime();

            // DateTime.MinValue is treated as no time fetched, and the zero result stands.
            if (time != DateTime.MinValue)
            {
                // A time-only string parses as that time on the current date. A time exactly equal
                // to either bound matches none of the branches below.
                DateTime destinationTime = DateTime.Parse("10:13:00");
                DateTime endingTime = DateTime.Parse("10:30:00");
                if (destinationTime < time && time < endingTime)
                {
                    isLeaveApp = false;
                }
                else if (time < destinationTime)
                {
                    isLeaveApp = false;
                }
                else if (time > endingTime)
                {
                    isLeaveApp = false;
                }

            }
            else
            {
                result = new TimeSpan(0, 0, 0);                
            }


            return result;
        }

        public void Reset()
        {
            delayedAction = null;
            delayBeforeAction = 0;
        }
        public void Reset(Action action, float delay)
        {
            loadingTime = 0;
            delayedAction = action;
            delayBeforeAction = delay;
        }
    
    }
}
