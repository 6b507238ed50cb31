/*
 * Main menu that shows the saved coin count and shows or hides a lock overlay each frame. Each
 * button handler loads a mini-game scene. Start fills GlobalValue.TheRecordNumber and finds the
 * Service on "Main Camera" before Update and the handlers read them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class protectballonMainmenu : MonoBehaviour
{
    public Button CoinAddBtn;
    Service service;
    public Text CoinShowText;

    int _Coin;

    public GameObject Game4Lock;
    public GameObject game1;
    public GameObject game2_1;
    public GameObject game2_2;
    public GameObject game3;
    public GameObject game4;
    public GameObject game5;
    public GameObject game6;



    // Use this for initialization
    void Start()
    {
        // Loaded here first because Update indexes element 6 of this array every frame.
        GlobalValue.TheRecordNumber = PlayerPrefsExtend.GetIntArray("TheRecordNumber",0,10);
     
        // Cdkey, ProtectBallon and BallSplash reuse this reference.
        service = GameObject.Find("Main Camera").GetComponent<Service>();
        // Coin is read only once here; nothing in this script refreshes the text afterwards.
        _Coin = PlayerPrefs.GetInt("Coin", 0);
        CoinShowText.text = _Coin.ToString();


        if (!Service.UnityEditor)
        {

            service.CallCheckAgain();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The lock shows only when CommentAppear is 1 and record 6 is 0; otherwise it stays
        // hidden.
        if (GlobalValue.CommentAppear == 1)
        {
            if (GlobalValue.TheRecordNumber[6] == 0)
            {
                Game4Lock.SetActive(true);
            }
            else
            {
                Game4Lock.SetActive(false);
            }
        }
        else
        {
            Game4Lock.SetActive(false);
        }
    }


    public void Cdkey()
    {
        service.CallCdkey();
    }

    public void BallShoot()
    {

        SceneManager.LoadScene("Gameplay");

    }


    public void BallPass()
    {

        SceneManager.LoadScene("game3");

    }


    public void BallDownword()
    {

        SceneManager.LoadScene("Main");

    }

    public void ProtectLovelyPet()
    {

        SceneManager.LoadScene("scene");

    }

    public void ProtectBallon()
    {
        service.CallUIType();
        SceneManager.LoadScene("PreLoad");

    }

    public void SquareSprint()
    {

        SceneManager.LoadScene("FKCC");

    }


    public void BallSplash()
    {

        // Same condition as the lock in Update: while locked, CallComment(2) runs instead of
        // loading game2; otherwise game2 loads directly.
        if (GlobalValue.CommentAppear == 1)
        {
            if (GlobalValue.TheRecordNumber[6] == 0)
            {
                service.CallComment(2);
            }
            else
            {
                SceneManager.LoadScene("game2");
            }
        }
        else
        {
            SceneManager.LoadScene("game2");
        }
    }

}
