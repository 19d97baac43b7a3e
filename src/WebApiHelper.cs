/*
 * Sends a JSON string as the body of an HTTP POST and returns the response body as text without
 * parsing it. A non-success status surfaces as the WebException that GetResponse throws.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;

namespace DigiLockerApp
{
    public class WebApiHelper
    {
        #region Call API
        public static string ApiWebRequest(string url, string postString)
        {
            string response = string.Empty;
            string JSON = "application/json";
            var request = WebRequest.Create(url) as HttpWebRequest;
            request.Method = "POST";
            request.ContentType = JSON;

            // Disposing the writer closes the request stream, which has to happen before
            // GetResponse is called.
            using (var postWriter = new StreamWriter(request.GetRequestStream()))
            {
                postWriter.Write(postString);
            }

            // The whole body is read into one string.
            using (var responseReader = new StreamReader(request.GetResponse().GetResponseStream()))
            {
                response = responseReader.ReadToEnd();
            }
            request.GetResponse().Close();

            return response;
        }
        #endregion
    }
}
