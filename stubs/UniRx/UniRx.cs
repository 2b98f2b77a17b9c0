// Stand-in for UniRx (Reactive Extensions for Unity): ReactiveProperty, Subscribe, AddTo, the frame-loop
// observables (Timer, Interval, EveryUpdate...) and ObservableWWW; the operators are handed to System.Reactive.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;
        public static IDisposable Create(Action disposeAction) => System.Reactive.Disposables.Disposable.Create(disposeAction);
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            public Observer(Action<T> onNext) { this.onNext = onNext; }
            public void OnNext(T value) => onNext(value);
            public void OnError(Exception error) => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            public void OnCompleted() { }
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            return disposable.AddTo(component.gameObject);
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.Add(disposable);
            return disposable;
        }
    }

    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        T value;
        bool disposed;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (disposed || Comparer.Equals(this.value, value)) return;
                this.value = value;
                foreach (var o in observers.ToArray()) if (observers.Contains(o)) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed) { observer.OnCompleted(); return Disposable.Empty; }
            observers.Add(observer);
            observer.OnNext(value);
            return Disposable.Create(() => observers.Remove(observer));
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            foreach (var o in observers.ToArray()) o.OnCompleted();
            observers.Clear();
        }

        public override string ToString() => value == null ? "null" : value.ToString();
    }

    /// <summary>Runs callbacks once a frame on Engine.Ticking (the main thread); a callback returning false is dropped.</summary>
    internal static class FrameLoop
    {
        static List<Func<bool>> items = new List<Func<bool>>();
        static FrameLoop() { Engine.Ticking += Tick; }

        internal static IDisposable Add(Func<bool> step)
        {
            bool cancelled = false;
            items.Add(() => !cancelled && step() && !cancelled);
            return Disposable.Create(() => cancelled = true);
        }

        static void Tick()
        {
            var run = items.ToArray();
            items.Clear();
            var keep = new List<Func<bool>>(run.Length);
            foreach (var step in run)
            {
                try { if (step()) keep.Add(step); }
                catch (Exception e) { Debug.LogException(e); }
            }
            keep.AddRange(items);
            items = keep;
        }
    }

    public static partial class Observable
    {
        /// <summary>Fires once in the first frame in which the scaled time since subscribing reaches dueTime.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => Frames(dueTime.TotalSeconds, -1);

        public static IObservable<long> Interval(TimeSpan period) => Frames(period.TotalSeconds, period.TotalSeconds);

        public static IObservable<long> EveryUpdate() => Frames(0, 0);
        /// <summary>
        /// EveryFixedUpdate and EveryLateUpdate tick here on the same once-a-frame loop as
        /// EveryUpdate. UniRx fires them in FixedUpdate, at the fixed timestep, and in LateUpdate.
        /// </summary>
        public static IObservable<long> EveryFixedUpdate() => Frames(0, 0);
        public static IObservable<long> EveryLateUpdate() => Frames(0, 0);

        static IObservable<long> Frames(double due, double period) => Create<long>(o =>
        {
            double elapsed = 0;
            long count = 0;
            return FrameLoop.Add(() =>
            {
                elapsed += Time.deltaTime;
                if (elapsed + 1e-5 < due) return true;
                o.OnNext(count++);
                if (period < 0) { o.OnCompleted(); return false; }
                elapsed = Math.Min(elapsed - due, period);
                due = period;
                return true;
            });
        });

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

        public static Func<IObservable<TResult>> FromAsyncPattern<TResult>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, TResult> end) => Rx.FromAsyncPattern(begin, end);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
    }

    public static class ObservableWWW
    {
        /// <summary>Starts the request on subscribe; emits the finished WWW (or an error) on the frame loop.</summary>
        public static IObservable<WWW> GetWWW(string url) => Observable.Create<WWW>(o =>
        {
            var www = new WWW(url);
            return FrameLoop.Add(() =>
            {
                if (!www.isDone) return true;
                // A failed request errors here with a plain Exception carrying the error text and
                // the url. UniRx raises a WWWErrorException instead.
                if (!string.IsNullOrEmpty(www.error)) o.OnError(new Exception(www.error + " " + url));
                else { o.OnNext(www); o.OnCompleted(); }
                return false;
            });
        });
    }
}

namespace UniRx.Triggers
{
    /// <summary>Hidden component that AddTo puts on a GameObject: disposes what was added when the object is destroyed.</summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly List<IDisposable> disposables = new List<IDisposable>();
        bool destroyed;

        internal void Add(IDisposable disposable)
        {
            if (destroyed) disposable.Dispose();
            else disposables.Add(disposable);
        }

        void OnDestroy()
        {
            destroyed = true;
            foreach (var d in disposables.ToArray()) d.Dispose();
            disposables.Clear();
        }
    }
}
