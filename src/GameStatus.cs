/*
 * Shared asset holding the game state and a game event stream, with per-frame streams that tick
 * only while in a level. Init must run before those streams are used, and MainManager calls it in
 * Awake.
 */
using System;
using UniRx;
using UnityEngine;


[CreateAssetMenu(fileName = "GameStatus", menuName = "Data/GameStatus", order = 0)]
public class GameStatus : ScriptableObject
{
  public ReactiveProperty<GameState> gameState = new ReactiveProperty<GameState>(GameState.BeforeGame);
  public Subject<GameEvent> gameEvent = new Subject<GameEvent>();
  public IObservable<long> stayStream;
  public IObservable<long> fixStayStream;
  public IObservable<GameState> restartState;
  public void Init()
  {
    stayStream = Observable.EveryUpdate().Where(_ => gameState.Value == GameState.InLevel);
    fixStayStream = Observable.EveryFixedUpdate().Where(_ => gameState.Value == GameState.InLevel);
    restartState = gameState.Where(s => s == GameState.Restart);
    gameState.Subscribe(s => OnStateChange(s));
  }
  void OnStateChange(GameState s)
  {
    // Rebroadcasts each state, including the current one at subscription, to MessageBroker
    // listeners of GameState.
    MessageBroker.Default.Publish(s);
  }
}
