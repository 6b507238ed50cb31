using UnityEngine;
using UnityEngine.UI;

namespace HopIn
{
    /// <summary>
    /// Start hints, score texts and the game-over panel, whose restart button raises OnRestart.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public delegate void RestartAction();

        public static event RestartAction OnRestart;

        public static MenuManager instance = null;
        //PUBLIC FIELDS
        public GameObject backButton;
        public GameObject tapToJump;
        public GameObject gameOverMenu;
        public Text scoreText;
        public Text gameOverScoreText;
        public Text bestScoreText;

        GameManager gameManager;

        void Awake()
        {
            instance = this;
            gameManager = GameManager.instance;
        }

        public void ShowScore(int score, GameObject obj)
        {
            gameManager.Score += score;
            scoreText.text = gameManager.Score.ToString();
            // An acorn also counts into the saved acorns.
            if (obj.name.Contains("Acorn"))
            {
                gameManager.AcornQty += score;
                PlayerPrefs.SetInt(gameManager.strAcorn, gameManager.AcornQty);
            }
        }

        public void ShowGameOverMenu()
        {
            if (gameManager.Score > PlayerPrefs.GetInt(gameManager.strBestScore))
            {
                PlayerPrefs.SetInt(gameManager.strBestScore, gameManager.Score);
            }
            gameOverScoreText.text = gameManager.Score.ToString();
            bestScoreText.text = PlayerPrefs.GetInt(gameManager.strBestScore).ToString();
            gameOverMenu.SetActive(true);
        }

        /// <summary>
        /// Restart button: hides the panel, zeroes the score and has the OnRestart handlers put the
        /// ball and items back (the camera script is already on again since ShakeCamera).
        /// </summary>
        public void Restart()
        {
            gameOverMenu.SetActive(false);
            tapToJump.SetActive(true);
            gameManager.Score = 0;
            scoreText.text = "0";
            if (OnRestart != null)
                OnRestart();
        }
    }
}
