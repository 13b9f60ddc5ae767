/*
 * Collects this GameObject's AudioSources in Start, then ActionSound plays the one at the given
 * index.
 */
using UnityEngine;

public class CanvasAudio : MonoBehaviour {

    // associations
    AudioSource menuSound;
    AudioSource[] sourceArray;

    // Startroutine#
    void Start ()
    {
        sourceArray = this.GetComponents<AudioSource>();
    }

    void ActionSound (int audioID)
    {
        menuSound = sourceArray[audioID];
        menuSound.Play();
    }
}
