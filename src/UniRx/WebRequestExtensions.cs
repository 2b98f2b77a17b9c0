/*
 * Turns WebRequest's Begin/End pairs into observables that start the request on subscription.
 * Disposing before completion unsubscribes and aborts the request. A request-canceled failure ends
 * with a default value instead of an error.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;

namespace UniRx
{
    public static class WebRequestExtensions
    {
        static IObservable<TResult> AbortableDeferredAsyncRequest<TResult>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, TResult> end, WebRequest request)
        {
            return Observable.Create<TResult>(observer =>
            {
                // Both completion and disposal increment this counter, which starts at -1, and
                // only the first to do so sees 0. If disposal comes first, it aborts the
                // unfinished request. If the end callback came first, disposal sees 1 and does
                // nothing.
                int isCompleted = -1;
                var subscription = Observable.FromAsyncPattern(
                    begin,
                    ar =>
                    {
                        try
                        {
                            Interlocked.Increment(ref isCompleted);
                            return end(ar);
                        }
                        catch (WebException ex)
                        {
                            // A canceled request, such as after Abort, produces default(TResult).
                            // Every other WebException is rethrown to the observer.
                            if (ex.Status == WebExceptionStatus.RequestCanceled)
                                return default(TResult);
                            else
                                throw;
                        }
                    }).Invoke().Subscribe(observer);

                return Disposable.Create(() =>
                {
                    if (Interlocked.Increment(ref isCompleted) == 0)
                    {
                        subscription.Dispose();
                        request.Abort();
                    }
                });
            });
        }

        public static IObservable<WebResponse> GetResponseAsObservable(this WebRequest request)
        {
            return AbortableDeferredAsyncRequest(request.BeginGetResponse,
                request.EndGetResponse, request);
        }

        public static IObservable<Stream> GetRequestStreamAsObservable(this WebRequest request)
        {
            return AbortableDeferredAsyncRequest(request.BeginGetRequestStream,
                request.EndGetRequestStream, request);
        }
    }
}
