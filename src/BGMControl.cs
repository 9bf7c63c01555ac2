/*
 * Holds a reference to the audio source for background music.
 */
using UnityEngine;

public class BGMControl : MonoBehaviour
{
  public AudioSource BgmAudioSource;
}
