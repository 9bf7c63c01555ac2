/*
 * Plays a sound and switches the mixer snapshot as a shared bool turns on or off.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Audio;

public class SkillAudio : MonoBehaviour
{
  public BoolValue wudiValue;
  public AudioClip clip;
  public AudioSource asource;
  public AudioMixerSnapshot skillSnapshot;
  public AudioMixerSnapshot nomalSnapshot;
  private void Start()
  {
    // Fires at once with the current value, so the normal snapshot applies at start when the value
    // is false.
    wudiValue.prop.Subscribe(b => OnWudi(b)).AddTo(this);
  }
  void OnWudi(bool b)
  {
    if (b)
    {
      asource.PlayOneShot(clip);
      skillSnapshot.TransitionTo(0.2f);
    }
    else
    {
      nomalSnapshot.TransitionTo(0.2f);


    }
  }
}
