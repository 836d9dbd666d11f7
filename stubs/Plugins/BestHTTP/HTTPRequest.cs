// Stand-in for BestHTTP.HTTPRequest (HTTP client plug-in): sends through System.Net.Http and finishes on
// the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// As an IEnumerator (a coroutine can wait on it) it keeps going until the request has finished.
    /// On failure (no connection, timeout) Response stays null.
    /// </summary>
    public class HTTPRequest : IEnumerator
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly Uri uri;
        readonly Action<HTTPRequest, HTTPResponse> callback;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        bool finished;

        public HTTPMethods MethodType { get; set; }

        /// <summary>
        /// The body sent.
        /// </summary>
        public byte[] RawData { get; set; }

        public HTTPResponse Response { get; private set; }

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null)
        {
        }

        /// <summary>
        /// The callback is called on the frame loop when the request finishes, with a null response on failure.
        /// </summary>
        public HTTPRequest(Uri uri, HTTPMethods methodType, Action<HTTPRequest, HTTPResponse> callback)
        {
            this.uri = uri;
            MethodType = methodType;
            this.callback = callback;
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }

            foreach (KeyValuePair<string, string> header in headers)
            {
                // Content-Type and the like belong to the body's headers.
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            HTTPUpdateDelegator.Ensure();
            _ = Run(message);
            return this;
        }

        // Sends asynchronously and queues the finish for the frame loop.
        async Task Run(HttpRequestMessage message)
        {
            HTTPResponse response = null;
            try
            {
                using (HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false))
                {
                    response = new HTTPResponse(await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                // No connection or no answer in time: finished without a response, and logged.
                HTTPUpdateDelegator.Finished.Enqueue(() => Debug.LogWarning("HTTPRequest " + uri + " failed: " + e.Message));
            }

            HTTPUpdateDelegator.Finished.Enqueue(() => Finish(response));
        }

        void Finish(HTTPResponse response)
        {
            Response = response;
            finished = true;
            if (callback != null)
            {
                callback(this, response);
            }
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !finished;
        }

        public void Reset()
        {
        }
    }
}
