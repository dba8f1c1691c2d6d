using System;
using System.Net.Http;
using UnityEngine;

namespace elvara
{
    /// <summary>
    /// Reads the current universal time from a time server: the HTTP Date header of its answer.
    /// DateTime.MinValue when the server can't be reached in time.
    /// </summary>
    public class UniversalTimeFetcher
    {
        static UniversalTimeFetcher instance;
        public static UniversalTimeFetcher Instance
        {
            get
            {
                if (instance == null)
                    instance = new UniversalTimeFetcher();
                return instance;
            }
        }

        /// <summary>
        /// Address of the time server.
        /// </summary>
        public string timeServerUrl = "http://127.0.0.1:8080/";
        /// <summary>
        /// How long to wait for the answer, in seconds.
        /// </summary>
        public float timeout = 3f;

        /// <summary>
        /// Waits for the server's answer; the time is in UTC.
        /// </summary>
        public DateTime GetCurrentTime()
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(timeout);
                    using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, timeServerUrl)))
                    {
                        if (response.Headers.Date.HasValue)
                            return response.Headers.Date.Value.UtcDateTime;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("UniversalTimeFetcher: " + e.Message);
            }
            return DateTime.MinValue;
        }
    }
}
