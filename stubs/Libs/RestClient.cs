// Stands in for RestClient for Unity (Proyecto26): Request with a small Then/Catch promise, real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri;
        public string Method = "GET";
        public int Timeout;
        public string ContentType;
        public string BodyString;
        public Dictionary<string, string> Params;
    }

    public class ResponseHelper
    {
        public long StatusCode;
        public string Error;
        public string Text;
    }

    // Then/Catch return the next promise of the chain (a Catch gets what the Then before it threw); they are
    // added before it settles on a later frame.
    public class Promise
    {
        private protected event Action<Exception> settled;

        internal void Settle(Exception error)
        {
            if (settled != null)
                settled(error);
        }

        private protected static Exception Run(Action action)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        public Promise Catch(Action<Exception> onRejected)
        {
            Promise next = new Promise();
            settled += error => next.Settle(error == null ? null : Run(() => onRejected(error)));
            return next;
        }
    }

    public class Promise<T> : Promise
    {
        private T m_Value;

        internal void Resolve(T value)
        {
            m_Value = value;
            Settle(null);
        }

        public Promise Then(Action<T> onResolved)
        {
            Promise next = new Promise();
            // A Then or Catch added after the promise has settled never runs in this stub, while
            // the RSG promises that RestClient for Unity returns run it at once.
            settled += error => next.Settle(error ?? Run(() => onResolved(m_Value)));
            return next;
        }
    }

    public static class RestClient
    {
        // Requests without an answer yet.
        public static int pending;

        private static readonly HttpClient s_Client = new HttpClient();

        // An answer resolves the promise (Error set unless 2xx); a failed connection or a timeout rejects it.
        public static Promise<ResponseHelper> Request(RequestHelper options)
        {
            Promise<ResponseHelper> promise = new Promise<ResponseHelper>();
            Interlocked.Increment(ref pending);
            Task.Run(() => Send(options)).ContinueWith(task =>
            {
                EngineLoop.Post(() =>
                {
                    if (task.IsFaulted)
                        promise.Settle(task.Exception.GetBaseException());
                    else
                        promise.Resolve(task.Result);
                });
                Interlocked.Decrement(ref pending);
            });
            return promise;
        }

        private static async Task<ResponseHelper> Send(RequestHelper options)
        {
            string uri = options.Uri;
            if (options.Params != null)
            {
                foreach (KeyValuePair<string, string> kv in options.Params)
                    uri += (uri.Contains("?") ? "&" : "?") + Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? "");
            }
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(options.Method), uri))
            using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(options.Timeout > 0 ? options.Timeout : 100)))
            {
                if (options.BodyString != null)
                    request.Content = new StringContent(options.BodyString, Encoding.UTF8, options.ContentType);
                try
                {
                    using (HttpResponseMessage response = await s_Client.SendAsync(request, cts.Token))
                    {
                        ResponseHelper result = new ResponseHelper();
                        result.StatusCode = (long)response.StatusCode;
                        result.Text = await response.Content.ReadAsStringAsync(cts.Token);
                        // A non-2xx answer still resolves the promise here, with Error set;
                        // RestClient for Unity rejects it with a RequestException instead.
                        if (!response.IsSuccessStatusCode)
                            result.Error = "HTTP/1.1 " + result.StatusCode + " " + response.ReasonPhrase;
                        return result;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw new TimeoutException("Request timeout: " + options.Uri);
                }
            }
        }
    }
}
