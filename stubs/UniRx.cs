// Stand-in for UniRx: the names the game code uses, in namespace UniRx. Subjects, operators and
// disposables are handed on to System.Reactive; what UniRx binds to Unity's frames (EveryUpdate,
// timers, ThrottleFirst, ObserveEveryValueChanged, AsyncOperation) runs on the engine stand-in's
// player loop, on the same thread.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default;
    }

    /// <summary>
    /// Only OnNext can be pushed here; UniRx's Subject also takes OnError and OnCompleted.
    /// </summary>
    public class Subject<T> : IObservable<T>
    {
        readonly RxSubjects.Subject<T> inner = new RxSubjects.Subject<T>();
        public void OnNext(T value) => inner.OnNext(value);
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    /// <summary>
    /// A subscriber gets the current value at once; setting Value notifies only when it changes.
    /// Value is what JsonUtility saves and reads.
    /// </summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly RxSubjects.BehaviorSubject<T> subject;

        public ReactiveProperty() : this(default) { }
        public ReactiveProperty(T initialValue) { subject = new RxSubjects.BehaviorSubject<T>(initialValue); }

        public T Value
        {
            get => subject.Value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(subject.Value, value)) subject.OnNext(value);
            }
        }

        public void SetValueAndForceNotify(T value) => subject.OnNext(value);
        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }

    public class IntReactiveProperty : ReactiveProperty<int> { }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool> { }

    public class ColorReactiveProperty : ReactiveProperty<Color> { }

    public class Vector2ReactiveProperty : ReactiveProperty<Vector2> { }

    public class Vector3ReactiveProperty : ReactiveProperty<Vector3> { }

    public class ReactiveCollection<T> : Collection<T> { }

    public class CompositeDisposable : IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable inner = new System.Reactive.Disposables.CompositeDisposable();
        public void Add(IDisposable item) => inner.Add(item);
        public void Dispose() => inner.Dispose();
    }

    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        RxSubjects.Subject<T> Of<T>() =>
            (RxSubjects.Subject<T>)(subjects.TryGetValue(typeof(T), out var s) ? s : subjects[typeof(T)] = new RxSubjects.Subject<T>());

        public void Publish<T>(T message) => Of<T>().OnNext(message);
        public IObservable<T> Receive<T>() => Of<T>();
    }

    /// <summary>Only the scheduler on unscaled time is named by the game.</summary>
    public sealed class Scheduler
    {
        public static readonly Scheduler MainThreadIgnoreTimeScale = new Scheduler();
    }

    public static class Observable
    {
        public static IObservable<long> EveryUpdate() => OnEach(PlayerLoop.update);
        public static IObservable<long> EveryFixedUpdate() => OnEach(PlayerLoop.fixedUpdate);

        static IObservable<long> OnEach(List<Action> frames) => Rx.Create<long>(o =>
        {
            long count = 0;
            Action next = () => o.OnNext(count++);
            frames.Add(next);
            return () => frames.Remove(next);
        });

        /// <summary>One value on the first frame that arm's test passes; arm runs at subscription.</summary>
        static IObservable<long> Once(Func<Func<bool>> arm) => Rx.Defer(() =>
        {
            var ready = arm();
            return Rx.Take(Rx.Where(EveryUpdate(), _ => ready()), 1);
        });

        /// <summary>On game time: it stops while timeScale is 0.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime) => Once(() =>
        {
            var end = Time.time + (float)dueTime.TotalSeconds;
            return () => Time.time >= end;
        });

        /// <summary>
        /// The scheduler is not read: any one given counts unscaled time, whereas UniRx runs on the
        /// scheduler passed.
        /// </summary>
        public static IObservable<long> Timer(TimeSpan dueTime, Scheduler scheduler) => Once(() =>
        {
            var end = Time.unscaledTime + (float)dueTime.TotalSeconds;
            return () => Time.unscaledTime >= end;
        });

        public static IObservable<long> TimerFrame(int dueTimeFrameCount) => Once(() =>
        {
            var end = Time.frameCount + dueTimeFrameCount;
            return () => Time.frameCount >= end;
        });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) =>
            System.ObservableExtensions.Subscribe(source, onNext, onError);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) => Rx.Select(source, selector);

        public static IObservable<TResult> CombineLatest<TLeft, TRight, TResult>(this IObservable<TLeft> left, IObservable<TRight> right,
            Func<TLeft, TRight, TResult> selector) => Rx.CombineLatest(left, right, selector);

        public static IObservable<T> Last<T>(this IObservable<T> source) => Rx.LastAsync(source);

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);

        /// <summary>Lets a value through, then drops the rest until dueTime of game time has passed.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Defer(() =>
        {
            var open = float.MinValue;
            return Rx.Where(source, _ =>
            {
                if (Time.time < open) return false;
                open = Time.time + (float)dueTime.TotalSeconds;
                return true;
            });
        });

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
        {
            var property = new ReactiveProperty<T>();
            source.Subscribe(v => property.Value = v);
            return property;
        }

        /// <summary>The value now, then each frame's value when it has changed.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source,
            Func<TSource, TProperty> propertySelector) where TSource : class =>
            Rx.DistinctUntilChanged(Rx.Select(Rx.StartWith(EveryUpdate(), 0L), _ => propertySelector(source)));

        /// <summary>Publishes the operation once it is done, then completes.</summary>
        public static IObservable<AsyncOperation> ToObservable(this AsyncOperation asyncOperation) =>
            Rx.Select(Once(() => () => asyncOperation.isDone), _ => asyncOperation);

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable => disposable.AddTo(component.gameObject);

        /// <summary>Disposed when the object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject) gameObject.onDestroy += disposable.Dispose;
            else disposable.Dispose();
            return disposable;
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button) => Rx.Create<Unit>(o =>
        {
            Action click = () => o.OnNext(Unit.Default);
            button.onClick.AddListener(click);
            return () => button.onClick.RemoveListener(click);
        });
    }
}

namespace UniRx.Triggers
{
    /// <summary>Added to an object on demand; the host calls its OnCollisionEnter2D by SendMessage.</summary>
    internal sealed class ObservableCollision2DTrigger : MonoBehaviour
    {
        /// <summary>
        /// Nothing completes this stream when the object is destroyed, unlike UniRx's trigger,
        /// which sends OnCompleted from OnDestroy.
        /// </summary>
        internal readonly RxSubjects.Subject<Collision2D> collisions = new RxSubjects.Subject<Collision2D>();
        void OnCollisionEnter2D(Collision2D collision) => collisions.OnNext(collision);
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this GameObject gameObject) =>
            (gameObject.GetComponent<ObservableCollision2DTrigger>() ?? gameObject.AddComponent<ObservableCollision2DTrigger>()).collisions;
    }
}
