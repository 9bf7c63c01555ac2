using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Base for ad providers; weight is a public value with no use in this class, and both subjects are
/// left for subclasses to push into.
/// </summary>
public abstract class AdsBase : MonoBehaviour
{
    public int weight;

    protected Subject<AdsResult> resultSubject = new Subject<AdsResult>();

    protected Subject<AdsState> stateSubject = new Subject<AdsState>();

    /// <summary>
    /// refresh ads playable status
    /// </summary>
    /// <returns></returns>
    public abstract bool IsReady();
    
    /// <summary>
    /// Current task status fed back during ad playback
    /// </summary>
    /// <returns></returns>
    public abstract IObservable<AdsResult> ShowResultAsObservable();
    
    /// <summary>
    /// Ad playback status
    /// </summary>
    /// <returns></returns>
    public IObservable<AdsState> ShowStateAsObservable()
    {
        // Exposes the state stream read-only so subscribers cannot push states themselves.
        return stateSubject.AsObservable();
    }
}
