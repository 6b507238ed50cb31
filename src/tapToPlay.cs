/*
 * Holds the title screen until the first tap. Start looks up the menus and the player by object
 * name and hides the in-game and game-over menus. While randomState is set, Update picks one of
 * two camera corners once and renames the third pad to right or left to match. A tap on no UI
 * element launches the player upward, swaps the menus, enables the player and camera-follow
 * scripts and disables this one, so the start runs once.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class tapToPlay : MonoBehaviour
{
    public GameObject gameObje;
    public GameObject gameMenu;
    public GameObject mainMenu;
    public GameObject gameOverMenu;

    public int random;
    public bool randomState;

    public Text gameName;

    public AudioClip sound;

    public GameObject backgame;

    void Start()
    {
        gameMenu = GameObject.Find("gameMenu");
        mainMenu = GameObject.Find("mainMenu");
        gameOverMenu = GameObject.Find("gameOverMenu");
        gameMenu.gameObject.SetActive(false);
        gameOverMenu.gameObject.SetActive(false);
        gameObje = GameObject.Find("gameObje");
        gameName.text = gameManager.gameName;
        
    }

    void Update()
    {
        if (randomState)
        {
            random = UnityEngine.Random.Range(0, 2);
            if (random == 0)
            {
                Camera.main.transform.position = new Vector3(-6.5f, 0f, -6.5f);
                Camera.main.transform.localRotation = Quaternion.Euler(30f, 45f, 0f);
                // Renaming pad 2 sets the direction the player bounces, and where the next pad
                // goes, once that pad is landed on.
                gameObje.GetComponent<playerScript>().spawnedObje[2].name = "right";
            }
            else if (random == 1)
            {
                Camera.main.transform.position = new Vector3(6.5f, 0f, -6.5f);
                Camera.main.transform.localRotation = Quaternion.Euler(30f, -45f, 0f);
                gameObje.GetComponent<playerScript>().spawnedObje[2].name = "left";
            }

            randomState = false;
        }

        if (IsPointerOverUIObject(Input.mousePosition) == false && Input.GetMouseButtonDown(0))
        {
            backgame.SetActive(false);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(sound);
            gameObje.GetComponent<Rigidbody>().velocity = new Vector3(0f,12f,0f);
            mainMenu.gameObject.SetActive(false);
            gameMenu.gameObject.SetActive(true);
            gameObje.GetComponent<playerScript>().enabled = true;
            GetComponent<followCamera>().enabled = true;
            GetComponent<tapToPlay>().enabled = false;
        }
    }

    /// <summary>
    /// Casts at the screen point through every raycaster of the current EventSystem; any hit counts
    /// as over UI, so taps on buttons don't start the run.
    /// </summary>
    public bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        // the ray cast appears to require only eventData.position.
        var eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);

        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }

}
