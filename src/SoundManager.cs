/*
 * Plays music and sound effects through one AudioSource held in a static field, and toggles global
 * mute on two buttons. Start must run before any static method is called, since they all use that
 * field. Music methods replace the clip and restart playback; effect methods play a one-shot over
 * whatever is playing; the pitch methods speed up or slow down playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start; being static, it lets other scripts call these methods without a reference.
    /// </summary>
    public static AudioSource audi;
    public Sprite[] sounds;

    int count;
    int adCount;

    public GameObject[] soundButtons;

    void Start ()
    {
        count = 0;
        audi = GetComponent<AudioSource>();
    }
	
	
	void Update ()
    {
       
	}

    public void Mute()
    {
        count ++;
        
        // Odd press counts mute and show the first sprite on both buttons; even counts restore
        // volume and show the second sprite.
        if(count%2 != 0)
        {
            AudioListener.volume = 0;
            soundButtons[0].GetComponent<Image>().sprite = sounds[0];
            soundButtons[1].GetComponent<Image>().sprite = sounds[0];
        }
        else
        {
            AudioListener.volume = 1;
            soundButtons[0].GetComponent<Image>().sprite = sounds[1];
            soundButtons[1].GetComponent<Image>().sprite = sounds[1];
        }

    }

    public static void BlackWhite()
    {
        audi.clip = Resources.Load<AudioClip>("Audio/VisualMusic_Grayscale");
        audi.Play();
    }
    public static void Party()
    {
        
        audi.clip = Resources.Load<AudioClip>("Audio/VisualMusic_party");
        audi.Play();
    }
    public static void Distort()
    {
        audi.clip = Resources.Load<AudioClip>("Audio/VisualMusic_twist");
        audi.Play();
    }

    public static void Target()
    {
        audi.PlayOneShot(Resources.Load<AudioClip>("Audio/target3"));
    }

    public static void Plus()
    {
        audi.PlayOneShot(Resources.Load<AudioClip>("Audio/plus1126"));
    }

    public static void Minus()
    {
        audi.PlayOneShot(Resources.Load<AudioClip>("Audio/minus"));
    }

    public static void Special()
    {
        audi.PlayOneShot(Resources.Load<AudioClip>("Audio/special1"));
    }

    public static void Teleport()
    {
        audi.PlayOneShot(Resources.Load<AudioClip>("Audio/teleport"));
    }

    public static void Faster()
    {
        // Only speeds 15, 20 and 27 change pitch; any other speed leaves the current pitch
        // unchanged.
        if (Controller.moveSpeed == 15)
        {
            audi.pitch = 1.2f;
        }
        else if (Controller.moveSpeed == 20)
        {
            audi.pitch = 1.4f;
        }
        else if (Controller.moveSpeed == 27)
        {
            audi.pitch = 1.8f;
        }
    }

    public static void Normal()
    {
        audi.pitch = 1f;
    }

    public static void Slower()
    {
        audi.pitch = 0.5f;
    }

    public static void Stop()
    {
        audi.clip = Resources.Load<AudioClip>("Audio/stop");
        audi.Play();
        
    }

    public static void EffectsPause()
    {
        // Pauses while game time is stopped, otherwise resumes, so call it after changing
        // Time.timeScale.
        if(Time.timeScale == 0)
        {
            audi.Pause();
        }
        else
        {
            audi.UnPause();
        }
    }

    public static void StopSound()
    {
        // Clearing the clip as well as stopping leaves nothing for a later Play until a new clip
        // is set.
        audi.clip = null;
        audi.Stop();
    }

    public static void UnlockCharacter()
    {
        audi.PlayOneShot(Resources.Load<AudioClip>("Audio/Unlock Character"));
    }
}
