/*
 * Keeps the round's score and the best score. Reset zeroes the score and reloads the best from
 * PlayerPrefs. AddScore saves a new best the moment the score passes it, so leaving mid-round
 * still keeps it.
 */
using UnityEngine;

namespace ValleLix
{
    /// <summary>
    /// The score of the round and the best score, saved under HIGHSCORE.
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }

        public int Score { get; private set; }
        public int HighScore { get; private set; }

        private const string HIGHSCORE = "HIGHSCORE";

        void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            Score = 0;
            HighScore = PlayerPrefs.GetInt(HIGHSCORE, 0);
        }

        public void AddScore(int amount)
        {
            Score += amount;
            if (Score > HighScore)
            {
                HighScore = Score;
                PlayerPrefs.SetInt(HIGHSCORE, HighScore);
            }
        }
    }
}
