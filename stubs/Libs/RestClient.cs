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

    /// <summary>
    /// A promise that settles once; handlers added later run at once. Each Then/Catch returns the
    /// next promise of the chain, so a Catch gets what the Then before it threw.
    /// </summary>
    public class Promise
    {
        private int m_State;
        private Exception m_Error;
        private List<Action> m_Listeners = new List<Action>();

        private protected bool isRejected
        {
            get { return m_State == 2; }
        }

        private protected Exception error
        {
            get { return m_Error; }
        }

        internal void Settle(Exception error)
        {
            if (m_State != 0)
            {
                return;
            }
            m_State = error == null ? 1 : 2;
            m_Error = error;
            List<Action> listeners = m_Listeners;
            m_Listeners = null;
            foreach (Action listener in listeners)
            {
                listener();
            }
        }

        private protected void OnSettled(Action listener)
        {
            if (m_State == 0)
            {
                m_Listeners.Add(listener);
            }
            else
            {
                listener();
            }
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
            OnSettled(() => next.Settle(isRejected ? Run(() => onRejected(m_Error)) : null));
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
            OnSettled(() => next.Settle(isRejected ? error : Run(() => onResolved(m_Value))));
            return next;
        }
    }

    public static class RestClient
    {
        /// <summary>Requests still waiting for their answer; an answered request's callbacks are already queued for the next frame.</summary>
        public static int pending;

        private static readonly HttpClient s_Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Sends on a background task; the promise settles on the main thread through EngineLoop.Post.
        /// Any HTTP answer resolves it (StatusCode and Error set); a failed connection or timeout rejects it.
        /// </summary>
        public static Promise<ResponseHelper> Request(RequestHelper options)
        {
            Promise<ResponseHelper> promise = new Promise<ResponseHelper>();
            Interlocked.Increment(ref pending);
            Task.Run(() => Send(options)).ContinueWith(task =>
            {
                EngineLoop.Post(() =>
                {
                    if (task.IsFaulted)
                    {
                        promise.Settle(task.Exception.GetBaseException());
                    }
                    else
                    {
                        promise.Resolve(task.Result);
                    }
                });
                Interlocked.Decrement(ref pending);
            });
            return promise;
        }

        private static async Task<ResponseHelper> Send(RequestHelper options)
        {
            string uri = options.Uri;
            if (options.Params != null && options.Params.Count > 0)
            {
                List<string> query = new List<string>();
                foreach (KeyValuePair<string, string> kv in options.Params)
                {
                    query.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? ""));
                }
                uri += (uri.Contains("?") ? "&" : "?") + string.Join("&", query);
            }
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(options.Method ?? "GET"), uri))
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                if (options.BodyString != null)
                {
                    request.Content = new StringContent(options.BodyString, Encoding.UTF8, options.ContentType ?? "text/plain");
                }
                if (options.Timeout > 0)
                {
                    cts.CancelAfter(TimeSpan.FromSeconds(options.Timeout));
                }
                try
                {
                    using (HttpResponseMessage response = await s_Client.SendAsync(request, cts.Token))
                    {
                        ResponseHelper result = new ResponseHelper();
                        result.StatusCode = (long)response.StatusCode;
                        result.Text = await response.Content.ReadAsStringAsync(cts.Token);
                        if (!response.IsSuccessStatusCode)
                        {
                            result.Error = "HTTP/1.1 " + result.StatusCode + " " + response.ReasonPhrase;
                        }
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
