using UnityEngine;

namespace HopIn
{
    /// <summary>
    /// Plays the game's clips through the player's AudioSource while sound is on.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager instance = null;
        //PUBLIC FIELDS
        public AudioClip hop, bounce, acornPickup, gameOver, inCircle;

        AudioSource audioSource;
        GameManager gameManager;

        void Awake()
        {
            instance = this;
            // Player is set by CharactersCtrl.Awake, which runs before this one.
            gameManager = GameManager.instance;
            ReloadPlayerAudio();
        }
        public void ReloadPlayerAudio()
        {
            audioSource = gameManager.Player.GetComponent<AudioSource>();
        }

        public void PlayHop() { Play(hop); }
        public void PlayBounce() { Play(bounce); }
        public void PlayAcornPickup() { Play(acornPickup); }
        public void PlayGameOver() { Play(gameOver); }
        public void PlayInCircle() { Play(inCircle); }

        void Play(AudioClip clip)
        {
            if (PlayerPrefsX.GetBool(gameManager.strIsSoundOn))
            {
                audioSource.PlayOneShot(clip);
            }
        }
    }
}
