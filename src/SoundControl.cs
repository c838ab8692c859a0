/*
 * Fades the music source in or out by stepping its volume, with one fade running at a time; the
 * effects source and clips are only held here.
 */
using UnityEngine;
using System.Collections;

public class SoundControl : MonoBehaviour {

    public AudioSource sourceMusic;
    public AudioSource sourceFX;

    public AudioClip inGame;
	public AudioClip click;
    public AudioClip levelUp;
    public AudioClip tap;
    public AudioClip well;
    public AudioClip hit;
    public AudioClip paralyze;
    public AudioClip screenMove;

    public void fadeIn()
    {
        // A fade still running the other way is stopped, or the two would hold the volume.
        StopAllCoroutines();
        StartCoroutine(FadeIn());
    }

    IEnumerator FadeIn()
    {
        // Starts playback if stopped, then adds 0.1 every 0.05 seconds until volume reaches 1,
        // about half a second from silence. Later passes have nothing to do and do not wait, so
        // the loop ends at once.
        if (sourceMusic.isPlaying == false)
        {
            sourceMusic.Play();
        }

        for (float i = 0; i <= 100; i++)
        {
            if (sourceMusic.volume < 1)
            {
                sourceMusic.volume += .1f;
                yield return new WaitForSeconds(.05f);
            }
        }
    }

    public void fadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        for (float i = 0; i <= 100; i++)
        {
            // Fading out leaves the source playing at volume 0, so fadeIn resumes it without
            // restarting.
            if (sourceMusic.volume > 0)
            {
                sourceMusic.volume -= .1f;
                yield return new WaitForSeconds(.05f);
            }
        }
    }
}
