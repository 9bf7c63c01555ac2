/*
 * Freezes game time briefly and shakes the main camera for a hit effect.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
  public static CameraShake Instance;
  Camera mainCamera;
  private void Awake()
  {
    Instance = this;
    mainCamera = Camera.main;
  }
  public void HitPauseAndCameraShake(float duration, float strength = 0.1f, int vibrato = 10)
  {
    // SetUpdate(true) runs the shake on unscaled time, so it plays while timeScale is zero.
    mainCamera.DOShakePosition(duration, strength, vibrato, 90, true).SetUpdate(true);
    Time.timeScale = 0f;
    // Restores timeScale after 0.06 real seconds, even if the timer errors.
    Observable.Timer(System.TimeSpan.FromSeconds(0.06f), Scheduler.MainThreadIgnoreTimeScale)
      .Subscribe(_ => Time.timeScale = 1f, ex => Time.timeScale = 1f);
  }
}
