/*
 * Shows one of three panels according to GameManager's state event and keeps the texts current.
 * The score is read from ScoreManager every frame, and coins come from CoinManager's event plus a
 * refresh when play begins. The final and best scores are filled in on game over.
 */
using System;
using DranoVel;
using UnityEngine;
using UnityEngine.UI;

namespace ValleLix
{
    /// <summary>
    /// The menu while preparing, the score and coins while playing, the game-over panel after.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static event Action SetMode;

        public GameObject menuUI;
        public GameObject playUI;
        public GameObject gameOverUI;
        public Text score;
        public Text coins;
        public Text finalScore;
        public Text bestScore;

        private void OnEnable()
        {
            // Subscribed only while enabled, since the static events keep their handlers until
            // they are removed.
            GameManager.GameStateChanged += OnGameStateChanged;
            CoinManager.CoinsUpdated += OnCoinsUpdated;
        }

        private void OnDisable()
        {
            GameManager.GameStateChanged -= OnGameStateChanged;
            CoinManager.CoinsUpdated -= OnCoinsUpdated;
        }

        void Update()
        {
            score.text = ScoreManager.Instance.Score.ToString();
        }

        // Mode buttons: 0 Endless, 1 Gate, 2 Timing
        public void SelectMode(int mode)
        {
            // The mode is stored before SetMode fires and before StartGame runs, so both read the
            // new value.
            GameManager.gameMode = mode;
            if (SetMode != null)
                SetMode();
            GameManager.Instance.StartGame();
        }

        private void OnGameStateChanged(GameState newState, GameState oldState)
        {
            // Each panel shows only in its own state, so a state other than these three hides all
            // of them.
            menuUI.SetActive(newState == GameState.Prepare);
            playUI.SetActive(newState == GameState.Playing);
            gameOverUI.SetActive(newState == GameState.GameOver);
            if (newState == GameState.Playing)
                coins.text = CoinManager.Instance.Coins.ToString();
            if (newState == GameState.GameOver)
            {
                finalScore.text = ScoreManager.Instance.Score.ToString();
                bestScore.text = ScoreManager.Instance.HighScore.ToString();
            }
        }

        private void OnCoinsUpdated(int amount)
        {
            coins.text = amount.ToString();
        }
    }
}
