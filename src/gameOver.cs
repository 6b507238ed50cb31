using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the round's score and the best score, saving a new best.
/// </summary>
public class gameOver : MonoBehaviour
{
    public Text scoreText;
    public Text bestText;

    public void gameOverVoid()
    {
        int scoreInt = PlayerPrefs.GetInt("score");
        if (scoreInt > PlayerPrefs.GetInt("best"))
        {
            PlayerPrefs.SetInt("best", scoreInt);
            PlayerPrefs.Save();
        }
        scoreText.text = "" + scoreInt;
        bestText.text = "" + PlayerPrefs.GetInt("best");
    }
}
