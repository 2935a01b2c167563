/*
 * Sends one HTTP request with a JSON body and returns the response text with a success flag. The
 * data object is serialized with Json.NET as UTF-8, and a Bearer token is added for AUTH_TYPE_1.
 * Only the status code decides Result. Exceptions are caught, so callers check Result rather than
 * handling errors.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ObdeNix.Common.Controllers
{
    public enum RESULT_ENUM
    {
        SUCCESS,
        FAILED
    }

    public enum HTTP_AUTH_TYPE
    {
        /// <summary>
        /// The token is sent as a Bearer header.
        /// </summary>
        AUTH_TYPE_1
    }

    public class HttpRequestResult
    {
        /// <summary>
        /// Starts as FAILED, so any path that never reaches a 2xx answer leaves it failed.
        /// </summary>
        public RESULT_ENUM Result { get; set; } = RESULT_ENUM.FAILED;
        public string Data { get; set; }
    }

    public static class HttpController
    {
        /// <summary>
        /// Sends data as JSON. Result is SUCCESS on a 2xx answer and FAILED on any other answer or
        /// error; it never throws.
        /// </summary>
        public static HttpRequestResult SendPostRequest(string url, object data, string httpMethod, int requestTimeout, bool ignoreCheckCTL,
            string authToken, string contentType, bool includeResApiUrl, HTTP_AUTH_TYPE authType, bool isValidatedMasterData)
        {
            var result = new HttpRequestResult();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                // A null method falls back to POST, and a null content type falls back to
                // application/json.
                request.Method = httpMethod ?? "POST";
                // HttpWebRequest.Timeout is in milliseconds.
                request.Timeout = requestTimeout;
                request.ContentType = contentType ?? "application/json";
                if (authType == HTTP_AUTH_TYPE.AUTH_TYPE_1 && !string.IsNullOrEmpty(authToken))
                {
                    request.Headers[HttpRequestHeader.Authorization] = "Bearer " + authToken;
                }
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                // GetResponse throws WebException for 4xx and 5xx answers, so those go to the
                // catch, and Data stays null.
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    result.Data = reader.ReadToEnd();
                    // Integer division by 100 keeps only the status class: 204 gives 2 and
                    // succeeds, 404 would give 4.
                    if ((int)response.StatusCode / 100 == 2)
                    {
                        result.Result = RESULT_ENUM.SUCCESS;
                    }
                }
            }
            catch (Exception)
            {
                result.Result = RESULT_ENUM.FAILED;
            }
            return result;
        }
    }
}
