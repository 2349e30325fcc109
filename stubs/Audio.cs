// Stand-in for the engine's audio (AudioSource, AudioListener): there is no sound device, so every
// clip that is played prints one line with the game time, the object's name and the clip's name.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public int priority = 128;
        public bool playOnAwake = true;
        public float spatialBlend;

        bool playing, paused;
        float endsAt, remaining;

        /// <summary>From the call through delay plus clip length; a looping clip until Stop; never without a clip.</summary>
        public bool isPlaying => clip != null && playing && !paused && (loop || Time.time < endsAt);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            playing = clip != null;
            paused = false;
            if (playing)
            {
                endsAt = Time.time + delay + clip.length;
                Host.Print("audio", gameObject.name + ": " + clip.name + (loop ? " (loop)" : ""));
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                Host.Print("audio", gameObject.name + ": " + oneShot.name);
            }
        }

        public void Stop() => playing = paused = false;

        public void Pause()
        {
            if (isPlaying)
            {
                paused = true;
                remaining = endsAt - Time.time;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                endsAt = Time.time + remaining;
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
