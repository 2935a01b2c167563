/*
 * Tests three pieces of shared code without any window. License-key text is turned into its
 * registry form and back, and a string lookup falls back to the key it was given. The HTTP POST
 * helper is run against a listener on the loopback address. The language test sets static state on
 * StringResources, which later lookups in the same process see.
 */
using ObdeNix.Common.Base;
using ObdeNix.Common.Controllers;
using ObdeNix.Common.Internationalization;
using ObdeNix.LicenseKey.Core;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace ObdeNix.Tests
{
    public class CommonTests
    {
        [Fact]
        public void LicenseKeyTextAndTheRegistryFormRoundTrip()
        {
            var core = new LicenseKeyCore();
            // The text "1|0" must give the AlprOffline app type with LPR_IMAGE support, and it
            // must turn back into exactly the same text.
            RegeditLicenseKeyInfo info = core.ConvertLicenseKeyInfoToRegeditLicenseKeyInfo("1|0");
            Assert.Equal(APP_TYPE_ENUM.AlprOffline, info.LicenseKeyInfo.AppType);
            Assert.True(info.LicenseKeyInfo.HasALPRFeatureSupport(ALPR_FEATURE_SUPPORT_ENUM.LPR_IMAGE));
            Assert.Equal("1|0", core.ConvertRegeditLicenseInfoToStringFormat(info));
            // A one-field text with no separator must give no LPR_IMAGE support.
            Assert.False(core.ConvertLicenseKeyInfoToRegeditLicenseKeyInfo("0").LicenseKeyInfo.HasALPRFeatureSupport(ALPR_FEATURE_SUPPORT_ENUM.LPR_IMAGE));
        }

        [Fact]
        public void AMissingTextFallsBackToItsKey()
        {
            // SetLanguage is static, so the chosen language and resource name stay in effect for
            // every later Find call.
            StringResources.SetLanguage(LANGUAGE_ENUM.Japan, "ActivationLang");
            Assert.Equal("閉じる", StringResources.Find("CLOSE_BUTTON"));
            // An unknown key comes back unchanged instead of null or an exception.
            Assert.Equal("NO_SUCH_KEY", StringResources.Find("NO_SUCH_KEY"));
        }

        [Fact]
        public void PostSendsJsonWithTheBearerTokenAndSucceedsOnlyOnA2xxAnswer()
        {
            // Port 0 lets the system pick a free port. The probe listener is stopped at once so
            // that HttpListener can bind the same port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(url);
                server.Start();
                foreach (int status in new[] { 200, 500 })
                {
                    // GetContext blocks until the request arrives, and SendPostRequest blocks
                    // until the answer. So the server side runs as a task, while the client call
                    // stays on the test thread.
                    var answer = Task.Run(() =>
                    {
                        HttpListenerContext context = server.GetContext();
                        // The Authorization header and the body are joined with a space so that
                        // one comparison checks both.
                        string request = context.Request.Headers["Authorization"] + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
                        context.Response.StatusCode = status;
                        context.Response.Close();
                        return request;
                    });
                    HttpRequestResult result = HttpController.SendPostRequest(url, new { licenseKey = "K" }, null, 5000, false, "T", null, false, HTTP_AUTH_TYPE.AUTH_TYPE_1, true);
                    Assert.Equal("Bearer T {\"licenseKey\":\"K\"}", answer.Result);
                    // A 200 answer must give SUCCESS and a 500 answer FAILED; the JSON body and
                    // the "Bearer T" header are expected to be the same in both rounds.
                    Assert.Equal(status == 200 ? RESULT_ENUM.SUCCESS : RESULT_ENUM.FAILED, result.Result);
                }
            }
            // After the listener is disposed, nothing answers at the URL, so the call must report
            // FAILED instead of throwing.
            Assert.Equal(RESULT_ENUM.FAILED, HttpController.SendPostRequest(url, null, null, 2000, false, null, null, false, HTTP_AUTH_TYPE.AUTH_TYPE_1, true).Result);
        }
    }
}
