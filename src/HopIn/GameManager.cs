/*
 * Holds shared game state and the PlayerPrefs key strings used by the other scripts. Awake sets
 * the static instance if none exists yet, loads the acorn count, and on a first session marks the
 * session count and turns sound on. Start caps the frame rate, clears the game-over flag, and
 * stores the camera-to-player x offset in Delta. ClassKeeper is this object, and other scripts
 * fetch components such as ColorCtrl from it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HopIn
{
   public class GameManager : MonoBehaviour
    {


        public static GameManager instance = null;
        //PUBLIC FIELDS
        public GameObject mainCamera;

        public GameObject hurtsEffect;

        public Color32 generalColor;

        //PUBLIC PROPERTIES
        public List<string> CharactersEarned { get; set; }
        public GameObject ClassKeeper { get; private set; }
        public CharactersCtrl CharacterCtrlSc { get; private set; }
        public GameObject Player { get; set; }
        public int Score { get; set; }
        public int AcornQty { get; set; }
        public float Delta { get; set; }
        public float LineWidth { get; set; }
        public Color32 HurtRaysColor { get; set; }
        public bool IsGameOver { get; set; }

        //PUBLIC READONLY (CONST) FIELD
        public readonly string strIsToTransparent = "IsToTransparent";
        public readonly string strIsScaleDown = "IsScaleDown";
        public readonly string strBestScore = "BestScore";
        public readonly string strIsSoundOn = "IsSoundOn";
        public readonly string strSessionCount = "SessionCount";
        public readonly string strAcorn = "acorns";
        public readonly string strSelectedCharacter = "SelectedCharacter";
        public readonly string strIsEarned = "IsEarned";


        void Awake()
        {
            // A second GameManager leaves instance unchanged but still runs the rest of Awake on
            // itself.
            if (instance == null)
            {
                instance = this;
            }
            Score = 0;

            ClassKeeper = gameObject;
            CharacterCtrlSc = GetComponent<CharactersCtrl>();
            CharactersEarned = new List<string>();
            AcornQty = PlayerPrefs.GetInt(strAcorn);
            // GetInt returns 0 for a missing key, so this branch runs when no session has been
            // recorded, and it stores 1.
            if (PlayerPrefs.GetInt(strSessionCount) == 0)
            {
                PlayerPrefs.SetInt(strSessionCount, PlayerPrefs.GetInt(strSessionCount) + 1);
                PlayerPrefsX.SetBool(strIsSoundOn, true);
            }
            
           
        }
        void Start()
        {
            Application.targetFrameRate = 60;
            IsGameOver = false;
            // Player must already be set, which CharactersCtrl.SetCharacter does; for example, a
            // camera at x 2 and a player at x -1 give a Delta of 3.
            Delta = mainCamera.transform.position.x - Player.transform.position.x;
        }
        void Update()
        {
       

        }

    } 
}
