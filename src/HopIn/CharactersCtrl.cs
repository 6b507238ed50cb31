/*
 * Loads every character prefab from Resources, instantiates each one whose name contains a
 * configured name under a container, and makes the saved selection the active player. The
 * selection defaults to "MovedEye" on first run. Awake builds the characters list and calls
 * SetCharacter, which writes GameManager.Player. Start then caches the Animator, the MovePlayer
 * and, for "MovedEye", the Eye from that player. The Eye helper methods depend on the eye field,
 * which Start and MoveBallReload fill only when the stored selection equals "MovedEye". Hop and
 * MoveBallReload are invoked through the events wired in EventManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HopIn
{
    public class CharactersCtrl : MonoBehaviour
    {
        //PUBLIC FIELDS
        public string[] charactersNames;
        public GameObject charactersContainer;
        //PUBLIC PROPERTIES
        [HideInInspector]
        public List<GameObject> characters = new List<GameObject>();

        //LOCAL FIELD
        GameManager gameManager;
        Animator animPlayer;
        MovePlayer movePlayerScript;
        Eye eye;

        void Awake()
        {
            gameManager = GameManager.instance;

            // Each matched slot of this array is overwritten with its instance, so the loop below
            // works on the loaded prefabs and then on clones.
            GameObject[] charactersObjs = Resources.LoadAll<GameObject>("Prefab/Characters/");

            //Добавить всех героев в игру

            for (int j = 0; j < charactersNames.Length; j++)
            {
                // A prefab whose name contains several configured names gets one instance per
                // match, because the outer loop visits every configured name.
                for (int i = 0; i < charactersObjs.Length; i++)
                {

                    if (charactersObjs[i].name.Contains(charactersNames[j]))
                    {
                        string goName = charactersObjs[i].name;
                        // The spawn point is one unit left of the camera, at fixed y 1 and z
                        // -0.43.
                        float charStartXPos = gameManager.mainCamera.transform.position.x - 1f;
                        charactersObjs[i] = Instantiate(charactersObjs[i], new Vector3(charStartXPos, 1f, -0.43f), Quaternion.identity);
                        charactersObjs[i].transform.parent = charactersContainer.transform;
                        // Instantiate adds a "(Clone)" suffix to the copy's name; restoring the
                        // prefab name keeps the names that SetCharacter and CharacterSelect match
                        // against.
                        charactersObjs[i].name = goName;
                        characters.Add(charactersObjs[i]);
                    }
                }

            }
            // GetString returns an empty string for a missing key, so on first launch "MovedEye"
            // is stored as the selection and marked as earned.
            if (PlayerPrefs.GetString(gameManager.strSelectedCharacter) == string.Empty)
            {
                PlayerPrefs.SetString(gameManager.strSelectedCharacter, "MovedEye");

                PlayerPrefsX.SetBool(gameManager.strIsEarned + "MovedEye", true);


            }
            // This must run after the list is filled, because SetCharacter searches characters.
            SetCharacter(PlayerPrefs.GetString(gameManager.strSelectedCharacter));

        }
       void Start()
        {

            // Player was set by SetCharacter in Awake, so these components come from the selected
            // character (for "MovedEye", its Body child).
            animPlayer = gameManager.Player.GetComponent<Animator>();
            movePlayerScript = gameManager.Player.GetComponent<MovePlayer>();
            if (PlayerPrefs.GetString(gameManager.strSelectedCharacter) == "MovedEye")
            {
                eye = gameManager.Player.GetComponent<Eye>();
            }

        }
        public void MoveBallReload()
        {
            if (PlayerPrefs.GetString(gameManager.strSelectedCharacter) == "MovedEye")
            {
                // The Eye is fetched again because Player may now be a different object than the
                // one seen in Start.
                eye = null;

                eye = gameManager.Player.GetComponent<Eye>();
            }
            movePlayerScript = gameManager.Player.GetComponent<MovePlayer>();
            movePlayerScript.SetUpInitProperties();

            GameManager.instance.IsGameOver = false;
        }

        public void EyeDeactive()
        {
            eye.DeActive();
        }
        public void EyeInCenter()
        {
            eye.EyeInCenter();
        }
        public void EyeSetUpInitProperties()
        {
            eye.SetUpInitProperties();
        }
        void Update()
        {

        }

        /// <summary>
        /// The name must match at least one loaded character, because Player is dereferenced below.
        /// Matching uses Contains, so the first character whose name includes the string wins.
        /// </summary>
        public void SetCharacter(string name)
        {
            gameManager.Player = CharacterSelect(name);
            // Every matching character rewrites the same selection key and sets its own earned
            // flag.
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i].name.Contains(name))
                {
                    PlayerPrefs.SetString(gameManager.strSelectedCharacter, name);
                    PlayerPrefsX.SetBool(gameManager.strIsEarned + name, true);
                }
            }
           

            // This runs before the Body redirect below, so the root object is the one kept active
            // and all others are deactivated.
            DisableCharacters(gameManager.Player);
            // For "MovedEye", Player is moved from the root to its child named "Body", and that
            // child's Eye is enabled, so other scripts track the Body.
            if (gameManager.Player.name.Contains("MovedEye"))
            {
                foreach (Transform child in gameManager.Player.transform )
                {
                    if (child.name == "Body")
                        gameManager.Player = child.gameObject;
                }
                gameManager.Player.GetComponent<Eye>().enabled = true;
            }

        }
        /// <summary>
        /// Returns the first character whose name contains the string, or null if none does; for
        /// example "Eye" would also match "MovedEye".
        /// </summary>
        GameObject CharacterSelect(string name)
        {
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i].name.Contains(name))
                {
                    return characters[i];
                }
            }
            return null;
        }
        void DisableCharacters(GameObject obj)
        {
            for (int i = 0; i < characters.Count; i++)
            {
                if (characters[i] == obj)
                {
                    characters[i].SetActive(true);
                }
                else
                {
                    characters[i].SetActive(false);
                }
            }
        }
        public void Hop()
        {
            // Checked against the stored selection rather than Player, so only the "MovedEye"
            // character blinks and rotates on a hop.
            if ((PlayerPrefs.GetString(gameManager.strSelectedCharacter)).Contains("MovedEye"))
            {
                gameManager.Player.GetComponent<Eye>().BlinkThenRotate();
            }
            // Characters without an Animator simply skip the hop animation; the Animator is
            // re-fetched because Player can change between calls.
            if (gameManager.Player.GetComponent<Animator>())
            {
                animPlayer = gameManager.Player.GetComponent<Animator>();
                StartCoroutine(AnimationPlay("IsHop"));
            }
        }
        /// <summary>
        /// Sets the bool for one frame only and then clears it, so the Animator sees a one-frame
        /// pulse that starts the hop transition.
        /// </summary>
        IEnumerator AnimationPlay(string name)
        {


            animPlayer.SetBool(name, true);
            yield return null;
            animPlayer.SetBool(name, false);

        }

    } 
}
