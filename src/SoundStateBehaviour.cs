/*
 * Animator state behaviour that plays a clip, looped or not, on entering the state.
 */
using UnityEngine;

public class SoundStateBehaviour : StateMachineBehaviour
{
    public AudioClip clip;
    public bool loop = false;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        AudioSource source = animator.GetComponent<AudioSource>();
        // Does nothing if the animator's object has no AudioSource.
        if (source != null)
        {
            source.loop = loop;
            source.clip = clip;
            source.Play();
        }
    }
}
