/*
 * Plays a one-shot clip on start if the stored "sound" setting is 1, then adds frame time each
 * Update and destroys its own game object once that time reaches destroyAfter.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("CarPhys/Scripts/Destroy Timer Script")]
public class DestroyTimerScript : MonoBehaviour
{
    public float destroyAfter;
    private float timer;
    public AudioClip play_audio;

    public DestroyTimerScript()
    {
        this.destroyAfter = 7;
    }

    public virtual void Start()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            this.gameObject.audio.PlayOneShot(this.play_audio);
        }
    }

    public virtual void Update()
    {
        this.timer += Time.deltaTime;
        // Fires once timer is at least destroyAfter, so with the default of 7 the object lasts
        // about seven seconds.
        if (!(this.destroyAfter > this.timer))
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
