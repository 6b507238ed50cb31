/*
 * Runs a bounce-and-dive loop. Landing on a pad launches the player up and along the direction
 * named by that pad. One click during the flight drives the player straight down at the same
 * horizontal speed. The pad's splash tag scores a point and flags Update to spawn the next pad one
 * random gap further along that direction. Pads shrink and draw closer in steps, some get a coin,
 * and falling below a set height ends the run and hands off to the game-over menu.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class playerScript : MonoBehaviour
{
    public GameObject Splash;
    public GameObject splashTexture;
    public GameObject gameTexture;
    public GameObject gameOverMenu;
    public GameObject gameMenu;

    public GameObject lastGameObje;
    public GameObject spawnObje;
    public List<GameObject> spawnedObje = new List<GameObject>();

    public GameObject coin;

    public bool playerState;
    public bool spawnObjeState;
    public bool coinState;

    public int random;
    public int spawnScaleInt;
    public int ColorRandom;
    public int spawnScaleRandom;
    public int scoreInt;
    public int coinRandom;

    public float minRan;
    public float maxRan;
    public float spawnSpace;
    public float spawnTextureScale;
    public string[] spawnObjeName;

    public float spawnScale;
    public float zForce;
    public float xForce;

    public Text score;

    public AudioClip[] sounds;

    // Start is called before the first frame update
    void Start()
    {
        // Index order matters: random picks 0 forward, 1 back, 2 right, 3 left, and each name is
        // also the direction OnCollisionEnter launches toward.
        spawnObjeName = new string[] { "forward", "back", "right", "left" };
        spawnScale = 0.7f;
        minRan = 1.7f;
        maxRan = 2.3f;

        // Normal bounces run at 0.8 speed; a dive raises it to 1.2 and landing on a pad restores
        // 0.8.
        Time.timeScale = 0.8f;
        // Integer Range excludes its upper bound, so the first shrink step comes after 5 to 8
        // pads; later steps use 6 to 8.
        spawnScaleRandom = UnityEngine.Random.Range(5, 9);

        // The score saved on each landing starts every run at 0.
        PlayerPrefs.SetInt("score", 0);


    }

    // Update is called once per frame
    void Update()
    {
        // playerState is set on each pad bounce and cleared here, allowing one dive per jump; the
        // dive keeps xForce and zForce and swaps the 12 upward speed for 12 downward.
        if (playerState && Input.GetMouseButtonDown(0))
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(sounds[1]);
            Time.timeScale = 1.2f;
            GetComponent<Rigidbody>().velocity = new Vector3(xForce, -12f, zForce);
            playerState = false;
        }
        // Set by a pad landing; exactly one new pad is spawned per landing and the flag is cleared
        // at the end.
        if (spawnObjeState)
        {

            // Gives 0 to 9, and only 3 places a coin below, so about one new pad in ten gets one.
            coinRandom = UnityEngine.Random.Range(0, 10);

            // Counts spawns since the last step; for example, with spawnScaleRandom 6 the sixth
            // spawn shrinks the pad and rerolls both the target and ColorRandom.
            spawnScaleInt++;
            if (spawnScaleInt == spawnScaleRandom)
            {
                spawnScaleRandom = UnityEngine.Random.Range(6, 9);
                // Each step shrinks the pad by 0.05 and moves it 0.1 closer, while the pad is larger
                // than one step: after 13 steps the scale stays 0.05 and the gap range 0.4 to 1.
                if (spawnScale > 0.05f)
                {
                    spawnScale -= 0.05f;
                    minRan -= 0.1f;
                    maxRan -= 0.1f;
                }
                // Color index 0 to 3 handed to choseLevel.randomColor for splash marks, so the
                // color changes only at these steps.
                ColorRandom = UnityEngine.Random.Range(0, 4);
                spawnScaleInt = 0;
            }

            // Float Range includes both ends; at the start the gap is 1.7 to 2.3 units.
            spawnSpace = UnityEngine.Random.Range(minRan, maxRan);

            // The new pad is placed from the newest pad, the one just landed on; nothing here adds
            // a pad before this, so the list must already hold one when play begins.
            lastGameObje = spawnedObje[spawnedObje.Count - 1];

            // Each branch offsets the new pad by spawnSpace along the last pad's direction at
            // height -1; only one branch matches, because lastGameObje is not reassigned after
            // Add.
            if (lastGameObje.name == "right")
            {
                // A left pad right after a right one would aim back along the path, so index 3
                // becomes 1 (back).
                if (random == 3)
                {
                    
                    random = 1;
                }
                spawnObje = Instantiate(Splash, new Vector3(lastGameObje.transform.position.x + spawnSpace, -1f, lastGameObje.transform.position.z), Quaternion.Euler(-90f, 90, 0f));
                spawnObje.name = spawnObjeName[random];
                spawnObje.transform.localScale = new Vector3(spawnScale, spawnScale,1.5f);
                // Enables the Animator and plays the drop-in clip on each new pad.
                spawnObje.gameObject.GetComponent<Animator>().enabled = true;
                spawnObje.gameObject.GetComponent<Animator>().Play("splashDown");

                spawnedObje.Add(spawnObje);
            }
            if (lastGameObje.name == "left")
            {
                // A right turn after a left pad becomes left (3) instead.
                if (random == 2)
                {
                    random = 3;
                }              
                spawnObje = Instantiate(Splash, new Vector3(lastGameObje.transform.position.x - spawnSpace, -1f, lastGameObje.transform.position.z), Quaternion.Euler(-90f, -90, 0f));
                spawnObje.name = spawnObjeName[random];
                spawnObje.transform.localScale = new Vector3(spawnScale, spawnScale,1.5f);
                spawnObje.gameObject.GetComponent<Animator>().enabled = true;
                spawnObje.gameObject.GetComponent<Animator>().Play("splashDown");

                spawnedObje.Add(spawnObje);
            }

            if (lastGameObje.name == "forward")
            {
                // A back turn after a forward pad becomes forward (0).
                if (random == 1)
                {
                    random = 0;
                }
                spawnObje = Instantiate(Splash, new Vector3(lastGameObje.transform.position.x, -1f, lastGameObje.transform.position.z + spawnSpace), Quaternion.Euler(-90f, -180, 0f));
                spawnObje.name = spawnObjeName[random];
                spawnObje.transform.localScale = new Vector3(spawnScale, spawnScale,1.5f);
                spawnObje.gameObject.GetComponent<Animator>().enabled = true;
                spawnObje.gameObject.GetComponent<Animator>().Play("splashDown");

                spawnedObje.Add(spawnObje);
            }

            if (lastGameObje.name == "back")
            {
                // A forward turn after a back pad becomes back (1).
                if (random == 0)
                {
                    random = 1;
                }
                spawnObje = Instantiate(Splash, new Vector3(lastGameObje.transform.position.x, -1f, lastGameObje.transform.position.z - spawnSpace), Quaternion.Euler(-90f, 0f, 0f));
                spawnObje.name = spawnObjeName[random];
                spawnObje.transform.localScale = new Vector3(spawnScale, spawnScale,1.5f);
                spawnObje.gameObject.GetComponent<Animator>().enabled = true;
                spawnObje.gameObject.GetComponent<Animator>().Play("splashDown");

                spawnedObje.Add(spawnObje);
            }
            spawnObjeState = false;
        }

        // Checked every frame but set only just after a spawn, and reset to 0 so exactly one coin
        // goes on the new pad.
        if (coinRandom == 3)
        {
            GameObject coinObje = Instantiate(coin, new Vector3(spawnObje.transform.position.x, -0.4f, spawnObje.transform.position.z), Quaternion.identity);
            // This name is what OnTriggerEnter matches to collect the coin.
            coinObje.gameObject.name = "coin";
            coinRandom = 0;
        }

        // Below -0.89 the player has missed the pads: the camera stops following, a mark is left
        // on the floor, the player is destroyed and the game-over menu takes over.
        if (gameObject.transform.position.y <= -0.89f)
        {

            Camera.main.GetComponent<followCamera>().enabled = false;
            GetComponent<playerScript>().enabled = false;

            Instantiate(gameTexture, new Vector3(transform.position.x, -1.4f, transform.position.z), Quaternion.Euler(90f, 0f, 0f));
            Destroy(gameObject);
            gameMenu.SetActive(false);
            gameOverMenu.SetActive(true);

            Camera.main.GetComponent<gameOver>().gameOverVoid();
            GetComponent<playerScript>().enabled = false;

        }



    }

    void OnCollisionEnter(Collision Coll)
    {
        // Unity also sends collision messages to disabled scripts, so this check keeps bounces and
        // scoring off while the script is disabled.
        if (GetComponent<playerScript>().enabled == true)
        {
            // A pad's name sets the launch: 12 up plus 3.5 along its direction, kept in xForce and
            // zForce for the dive; each yaw turns the local +x axis toward the travel direction.
            if (Coll.gameObject.name == "forward")
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0f, 12f, 3.5f);
                transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
                zForce = 3.5f;
                xForce = 0;
                playerState = true;
            }
            if (Coll.gameObject.name == "back")
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0f, 12f, -3.5f);
                transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                zForce = -3.5f;
                xForce = 0;
                playerState = true;
            }

            if (Coll.gameObject.name == "left")
            {
                GetComponent<Rigidbody>().velocity = new Vector3(-3.5f, 12f, 0f);
                transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                zForce = 0;
                xForce = -3.5f;
                playerState = true;
            }

            if (Coll.gameObject.name == "right")
            {
               
                GetComponent<Rigidbody>().velocity = new Vector3(3.5f, 12f, 0f);
                transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                zForce = 0;
                xForce = 3.5f;
                playerState = true;
            }

            // Runs on the same collision as the direction bounce above; here come scoring, the
            // next direction roll and the spawn flag.
            if (Coll.gameObject.tag == "splash")
            {              
                Camera.main.GetComponent<AudioSource>().PlayOneShot(sounds[0]);

                scoreInt += 1;
                score.text = "" + scoreInt;
                PlayerPrefs.SetInt("score", scoreInt);

                Coll.gameObject.GetComponent<Animator>().enabled = true;
                Coll.gameObject.GetComponent<Animator>().Play("splash");
                // Rolls the next pad's direction; Update replaces it when it would turn back on
                // the path.
                random = UnityEngine.Random.Range(0, 4);
                spawnObjeState = true;
                spawnTextureScale = UnityEngine.Random.Range(0.8f, 1.1f);

                // Leaves a splash mark on the floor at -1.4 under the pad, scaled uniformly
                // between 0.8 and 1.1.
                GameObject splashTextureObje = Instantiate(splashTexture, new Vector3(Coll.gameObject.transform.position.x, -1.4f, Coll.transform.position.z), Quaternion.Euler(90f, 0f, 0f));
                splashTextureObje.transform.localScale = new Vector3(spawnTextureScale, spawnTextureScale, spawnTextureScale);
                Camera.main.GetComponent<choseLevel>().randomColor(splashTextureObje, ColorRandom);

                Time.timeScale = 0.8f;
                // Retagging keeps a second hit during the one-second removal delay from scoring
                // again, though the name still bounces the player.
                Coll.gameObject.tag = "destroy";
                Destroy(Coll.gameObject,1f);

            }

        }
    }

    void OnTriggerEnter(Collider Trig)
    {
        if (Trig.gameObject.name == "coin")
        {
            // Writes the key CoinManager saves under; GetInt gives 0 when nothing is stored, and
            // CoinManager's cached balance and event are not touched here.
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1);
            PlayerPrefs.Save();
            Destroy(Trig.gameObject);
        }
    }
}
