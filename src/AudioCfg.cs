/*
 * Picks a random audio clip by weight and plays it at that entry's own volume on a given
 * AudioSource.
 */
using UnityEngine;
[System.Serializable]
public class AudioCfgWeight
{
  public AudioClip clip;
  public int weight;
  public float volume;
}

[CreateAssetMenu(menuName = "Data/AudioWithVolume")]
public class AudioClipVolume : ScriptableObject
{
  public AudioCfgWeight[] clips;

  public void Play(AudioSource source)
  {
    var item = GetRandomItem();
    source.clip = item.clip;
    source.volume = item.volume;
    source.Play();
  }
  public AudioCfgWeight GetRandomItem()
  {
    int totalWeight = 0;
    for (int i = 0; i < clips.Length; i++)
    {
      totalWeight += clips[i].weight;
    }

    // Range excludes the upper bound, so weights 1 and 3 give 0 to 3: 0 picks the first clip, and
    // 1 to 3 pick the second.
    int randomValue = UnityEngine.Random.Range(0, totalWeight);

    int currentWeight = 0;
    for (int i = 0; i < clips.Length; i++)
    {
      currentWeight += clips[i].weight;
      if (randomValue < currentWeight)
      {
        return clips[i];
      }
    }

    // Reached, for example, when all weights are zero.
    return clips[0];
  }
}
