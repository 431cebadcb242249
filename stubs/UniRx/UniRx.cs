// Stand-in for the UniRx asset: Observable.Timer, which fires once after that much game (scaled) time,
// counted by a hidden dispatcher driven by the engine's frame loop, and AddTo, which ties a subscription
// to an object's lifetime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) => new TimerObservable { dueTime = (float)dueTime.TotalSeconds };

        class TimerObservable : IObservable<long>
        {
            internal float dueTime;

            public IDisposable Subscribe(IObserver<long> observer) => MainThreadDispatcher.Schedule(dueTime, () =>
            {
                observer.OnNext(0L);
                observer.OnCompleted();
            });
        }
    }

    public static partial class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T> { onNext = onNext });

        class Observer<T> : IObserver<T>
        {
            internal Action<T> onNext;
            public void OnNext(T value) => onNext(value);
            public void OnError(Exception error) => throw error;
            public void OnCompleted() { }
        }
    }

    public static partial class DisposableExtensions
    {
        // Disposes the subscription when the component's object is destroyed.
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            var trigger = component.GetComponent<DestroyTrigger>() ?? component.gameObject.AddComponent<DestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }

        internal class DestroyTrigger : MonoBehaviour
        {
            internal readonly List<IDisposable> disposables = new List<IDisposable>();

            void OnDestroy() => disposables.ForEach(d => d.Dispose());
        }
    }

    // Counts the scheduled waits down with Time.deltaTime; disposing a wait cancels it.
    internal class MainThreadDispatcher : MonoBehaviour
    {
        class Scheduled : IDisposable
        {
            internal float left;
            internal Action action;
            public void Dispose() => waits.Remove(this);
        }

        static readonly List<Scheduled> waits = new List<Scheduled>();
        static MainThreadDispatcher instance;

        internal static IDisposable Schedule(float seconds, Action action)
        {
            if (instance == null)
            {
                waits.Clear();
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
            var s = new Scheduled { left = seconds, action = action };
            waits.Add(s);
            return s;
        }

        void Update()
        {
            foreach (var s in waits.ToArray())
            {
                s.left -= Time.deltaTime;
                if (s.left <= 0f && waits.Remove(s)) s.action();
            }
        }
    }
}

namespace UniRx.Triggers
{
    // Only imported by the scripts; a namespace exists for them only while it holds a type.
    internal static class NamespaceMarker { }
}
