/*
 * Holds an HttpClient that is supplied later; Cancle cancels that client's pending requests and
 * does nothing before SetClient is called.
 */
using System.Net.Http;

namespace RalteTec.WpfForm.http
{
    public class HttpCancelable
    {
        private HttpClient client;
        /// <summary>
        /// A later call replaces the client, so only the most recent client is cancelled.
        /// </summary>
        public void SetClient(HttpClient client)
        {
            this.client = client;
        }
        public void Cancle()
        {
            if (client != null)
                client.CancelPendingRequests();
        }
    }
}
