using UnityEngine;

namespace ValleLix
{
    /// <summary>
    /// Plays the music on one source and the sound effects on another.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        public AudioSource music;
        public AudioSource effects;

        public AudioClip background;
        public AudioClip gameOver;
        public AudioClip dash;
        public AudioClip coin;
        public AudioClip collide;
        public AudioClip hit;
        public AudioClip powerUp;

        void Awake()
        {
            Instance = this;
        }

        public void PlayMusic(AudioClip clip, bool loop)
        {
            music.clip = clip;
            music.loop = loop;
            music.Play();
        }

        public void StopMusic()
        {
            music.Stop();
        }

        // Plays over the other effects; interrupt stops them first, loop repeats this one
        public void PlaySound(AudioClip clip, bool loop = false, bool interrupt = false)
        {
            if (interrupt)
                effects.Stop();
            if (loop)
            {
                effects.clip = clip;
                effects.loop = true;
                effects.Play();
            }
            else
                effects.PlayOneShot(clip);
        }
    }
}
