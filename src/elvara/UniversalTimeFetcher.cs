using System;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace elvara
{
    /// <summary>
    /// Reads the current universal time from a time server: the date in the body of its answer,
    /// else the HTTP Date header. DateTime.MinValue when the server can't be reached in time.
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
                        if (response.IsSuccessStatusCode)
                        {
                            string body;
                            using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                                body = reader.ReadToEnd().Trim();
                            DateTime time;
                            if (DateTime.TryParse(body, CultureInfo.InvariantCulture,
                                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
                                return time;
                        }
                        if (response.Headers.Date.HasValue)
                            return response.Headers.Date.Value.UtcDateTime;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("UniversalTimeFetcher: " + e.Message);
            }
            return DateTime.MinValue;
        }
    }
}
