/*
 * Loading screen: on wake it calls CallUIType on the Service found on "Main Camera". Three seconds
 * after Start it loads a menu scene chosen by GlobalValue.UITpyeAppear.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadingUIType : MonoBehaviour
{
    Service service;

    // Use this for initialization
    void Awake()
    {

        service = GameObject.Find("Main Camera").GetComponent<Service>();

        service.CallUIType();

    }

    void Start()
    {
        Invoke("GotoNext", 3f);

    }

    // Update is called once per frame
    void Update()
    {
    }

    void GotoNext()
    {
        // Only the values 1 and 2 load a scene; any other value leaves this scene showing.
        if 
            (GlobalValue.UITpyeAppear == 1)
        {
           

            SceneManager.LoadScene("Mainmenu");

        }
        else if (GlobalValue.UITpyeAppear == 2)
        {

       
                SceneManager.LoadScene("Mainmenu1");

  
        }
    }


}
