/*
 * Sends survey answers to a web form on a background task, one CyNpsInfo at a time, and stops at
 * the first item that fails. Each item takes three POSTs through a single shared client: one with
 * only the sid, then the same form plus navigation fields, then a fresh form holding every answer
 * plus submit fields. That client keeps one cookie container, so cookies set by any response go
 * out with every later request, across items too. Exceptions are caught per item and handed back
 * as a CyErr rather than thrown. CyNpsInfo turns its inputs into the strings the form needs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Threading.Tasks;
using NorleNo.Common.Base;

namespace NorleNo.FeedbackPage
{
    class CyNpsInfoSender
    {
        /// <summary>The survey site, from the settings (by default the site itself).</summary>
        static string Server_url { get { return CyApp.AquireSettings<Properties.CyFeedbackPageSettings>().SurveyUrl; } }
        const string Sid = @"31416";

        /// <summary>
        /// Runs on the thread pool; the task's result is Ok when toSend is empty, otherwise the
        /// result of the last item tried.
        /// </summary>
        public Task<CyErr> SendRequest(IEnumerable<CyNpsInfo> toSend)
        {
            return Task.Factory.StartNew<CyErr>(() =>
                {
                    var result = CyErr.Ok;
                    // One client for all items so their cookies carry across every request; it is
                    // disposed once the loop ends or breaks.
                    using (CyWebClient client = new CyWebClient())
                    {
                        foreach (var info in toSend)
                        {
                            result = _sendRequest(client, info);
                            // Items after a failed one are never sent.
                            if (result.IsNotOk)
                            {
                                break;
                            }
                        }
                    }
                    
                    return result;
                });
        }

        /// <summary>
        /// Any exception from the three uploads becomes the returned CyErr; response bodies are
        /// ignored.
        /// </summary>
        private CyErr _sendRequest(WebClient client, CyNpsInfo info)
        {
            CyErr result = CyErr.Ok;
            try
            {
                var Form = new NameValueCollection()
                {
                    { "sid", Sid }
                };

                client.UploadValues(Server_url, @"POST", Form);

                // Added to the same collection, so the second post carries sid plus these two
                // fields.
                Form.Add(@"move", @"movenext");
                Form.Add(@"move2", @"+Next+%3E%3E+");

                client.UploadValues(Server_url, @"POST", Form);

                // Cleared so the final post holds only the fields below, which is why sid is added
                // again at the end.
                Form.Clear();

                Form.Add(@"fieldnames", @"31416X1432X2887|31416X1432X2888|31416X1432X2889|31416X1432X2890|31416X1432X28911|31416X1432X2892|31416X1432X2893|31416X1432X2894");
                Form.Add(@"31416X1432X2887", info.UserEmail);
                Form.Add(@"31416X1432X2888", info.SoftwareName);
                Form.Add(@"31416X1432X2889", info.SoftwareVersion);
                Form.Add(@"31416X1432X2890", info.CompName);
                Form.Add(@"31416X1432X28911", info.Score);
                Form.Add(@"31416X1432X2892", info.Feedback);
                Form.Add(@"31416X1432X2893", info.OtherContact);
                Form.Add(@"31416X1432X2894", info.ContactInfo);
                Form.Add(@"move", @"movesubmit");
                Form.Add(@"move2", @"Submit");
                Form.Add(@"thisstep", @"1");
                Form.Add(@"sid", Sid);

                client.UploadValues(Server_url, @"POST", Form);
            }
            catch (Exception ex)
            {
               result = new CyErr(ex);
            }
            return result;
        }

        private class CyWebClient : WebClient
        {

            /// <summary>
            /// 20 * 1000 = 20000 ms, a 20 second limit per request.
            /// </summary>
            const int TIMEOUT_MS = 20 * 1000;

            readonly CookieContainer m_cookieContainer = new CookieContainer();

            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                request.Timeout = TIMEOUT_MS;
                // Cookies are attached only to HTTP requests; any other request type is returned
                // with just the timeout set.
                HttpWebRequest httpRequest = request as HttpWebRequest;
                if (httpRequest != null)
                {
                    httpRequest.CookieContainer = m_cookieContainer;
                }
                return request;
            }
        }
    }

    class CyNpsInfo
    {
        public string UserEmail { get; private set; }
        public string SoftwareName { get; private set; }
        public string SoftwareVersion { get; private set; }
        public string CompName { get; private set; }
        public string Score { get; private set; }
        public string Feedback { get; private set; }
        public string OtherContact { get; private set; }
        public string ContactInfo { get; private set; }

        public CyNpsInfo(string email, string software, string softwareVer, string comp, int score, string feedback, bool otherContact, string otherInfo)
        {
            UserEmail = email;
            SoftwareName = software;
            SoftwareVersion = softwareVer;
            CompName = comp;
            // A score of 9 is stored as "9".
            Score = score.ToString();
            Feedback = feedback;
            // The flag is sent as "Y" or "N".
            OtherContact = otherContact ? "Y" : "N"; 
            ContactInfo = otherInfo;
        }
    }
}
