/*
 * Tracks the game state and spawns level content for three modes. The GameState property raises
 * GameStateChanged on each real change. Start calls PrepareGame, and a restart reloads the scene
 * with the static isRestart flag set, so the new instance applies the mode in Awake and
 * PrepareGame goes straight on to StartGame. While Playing, Update spawns content by mode: in
 * Endless, an obstacle and then a diamond or power-up each time the player nears the static
 * mileStones x; in Gate, a batch of sheets once SheetCount reaches zero; in Timing, a boss once
 * BossCount does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ValleLix
{
    public enum GameState
    {
        Logo,
        MainMenu,
        Prepare,
        Playing,
        Pause,
        GameOver,
    }
    public class GameManager : MonoBehaviour
    {

        private Service service;

        public static int gameMode;
        [Header("Current game state")]
        [SerializeField]
        private GameState _gameState;
        /// <summary>
        /// Handlers receive the new state as the first argument and the previous state as the
        /// second.
        /// </summary>
        public static event Action<GameState, GameState> GameStateChanged;
        public GameState GameState
        {
            get { return _gameState; }
            private set
            {
                // Setting the state it already has raises no event.
                if (value != _gameState)
                {
                    GameState _prevState = _gameState;
                    _gameState = value;
                    if (GameStateChanged != null)
                        GameStateChanged(_gameState, _prevState);
                }
            }
        }


        [Header("Set the target frame rate for this game")]
        [Tooltip("Use 60 for games requiring smooth quick motion, set -1 to use platform default frame rate")]
        public int targetFrameRate = 30;



        /// <summary>
        /// Gameplay config
        /// NOTE: Modify these values and see how gameplay changes
        /// </summary>
        [Header("Gameplay Config")]
        private const float distanceDrop = 1.2f;
        /// <summary>
        /// X position of the latest obstacle spawned in Endless mode. It is static, so it keeps its
        /// value across a scene reload until UIManager_SetMode resets it.
        /// </summary>
        public static float mileStones;
        /// <summary>
        /// Candidate y positions for each obstacle type, indexed like the first four
        /// NameObjectArray entries: Stone, StoneColumn, BarGroup, FloatStone.
        /// </summary>
        private List<float[]> LimitPosyList;

        public static int GameCount
        {
            get { return _gameCount; }
            private set { _gameCount = value; }
        }
        private static int _gameCount = 0;
        /// <summary>
        /// Set by CreateObstacleObject to 1 or 2, the number of obstacles it just placed;
        /// CreateDiamondPowerUp reads it to decide where its item goes.
        /// </summary>
        private int quantity;

        [Range(0, 1)]
        public float coinFrequency = 0.1f;
        [Range(0, 1)]
        public float powerUpFrequency = 0.1f;
        [Range(0, 1)]
        public float moveSheetFrequency = 0.5f;
        [SerializeField]
        public int powerMax = 3;
        /// <summary>
        /// minY and maxY bound the height band for the diamond or power-up spawned beside the
        /// latest obstacle, and CreateObstacleObject rewrites both on every call.
        /// </summary>
        private float minY;
        private float maxY = 7;

        /// <summary>
        /// Object references
        /// </summary>
        [Header("Object References")]
        public PlayerController playerController;

        [Header("Boss config")]
        public int minCoinDrop = 3;
        public int maxCoinDrop = 5;
        // Static singleton property
        public static GameManager Instance { get; private set; }
        /// <summary>
        /// Number of power-ups in play. It goes up when one spawns and down when one expires or is
        /// left behind, and no more are spawned once it reaches powerMax.
        /// </summary>
        public int PowerCount { get; set; }
        public string[] NameObjectArray { get; set; }
        public int SheetCount { get; set; }
        public int BossCount { get; set; }

        private void OnEnable()
        {
            PlayerController.PlayerDied += PlayerController_PlayerDied;
            UIManager.SetMode += UIManager_SetMode;
        }

        private void OnDisable()
        {
            PlayerController.PlayerDied -= PlayerController_PlayerDied;
            UIManager.SetMode -= UIManager_SetMode;
        }
        void Awake()
        {
            // A second instance immediately destroys the previous instance's whole GameObject and
            // takes over the static Instance.
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                DestroyImmediate(Instance.gameObject);
                Instance = this;
            }

            LimitPosyList = new List<float[]>
            {
            new float[] { 0, 1.5f, 2, 2.5f, 3, 3.5f, 4, 4.5f, 5, 5.5f },
            new float[] { -2, -1, 0, 1.5f, 2, 2.5f, 3, 3.5f, 4, 4.5f, 5, 5.5f },
            new float[] { -4, -5, 4, 5},
            new float[] { 1, 2, 3, 4 },
            };

            // The order matters because the spawn code picks by index: 0 to 3 are obstacles, 4 to
            // 8 are power-ups and 9 to 10 are sheets.
            NameObjectArray = new string[]
            {
                "Stone","StoneColumn", "BarGroup", "FloatStone",
             "SuperPower", "SlowPower", "GlassesPower", "MagnetPower", "CoinPower", "ShortSheet" , "LongSheet",
            };

            // Restores normal speed, because Time.timeScale is global and is not reset when a
            // scene loads.
            Time.timeScale = 1;
            // isRestart is static, so it is still set from RestartGame when the reloaded scene's
            // instance wakes.
            if (isRestart)
            {
                UIManager_SetMode();
            }
        }

        private IEnumerator InitializeMode1()
        {
            // Short delay before drawing from the pool, whose lists are only built in
            // ObjectPool.Start.
            yield return new WaitForSeconds(0.05f);
            // Places two StoneColumns 0.2 units past border[2].x, one at y 0 and one at y 4.
            for (int i = 0; i < 2; i++)
            {
                GameObject _object = ObjectPool.Instance.GetObjectForType(NameObjectArray[1], true);
                _object.transform.position = new Vector3(BoundaryController.Instance.border[2].x + 0.2f, i * 4f, 0);
            }
        }
        void OnDestroy()
        {
            // Only the current singleton clears Instance, so destroying an older instance does not
            // erase the reference to its replacement.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        void Start()
        {
            service = GameObject.Find("Main Camera").GetComponent<Service>();
            // Set target frame rate for the game
            Application.targetFrameRate = targetFrameRate;
            ScoreManager.Instance.Reset();

            // Ready game
            PrepareGame();
        }

        void Update()
        {
            if (GameState == GameState.Playing)
            {
                switch (gameMode)
                {
                    case (int)Mode.Endless:
                        // Spawns ahead once the player is within one unit of the last obstacle's
                        // x; for example, with mileStones at 10 a player at x 9.1 triggers it.
                        if (playerController.transform.position.x > mileStones - 1f)
                        {
                            // The order matters: CreateObstacleObject sets mileStones, quantity,
                            // minY and maxY, which the next two lines read. The player gets a
                            // milestone 1.2 units past the new obstacle.
                            mileStones = CreateObstacleObject();
                            playerController.MileStoneList.Add(mileStones + distanceDrop);
                            CreateDiamondPowerUp(mileStones, minY, maxY);
                        }
                        break;
                    case (int)Mode.Gate:
                        if (SheetCount <= 0)
                        {
                            CreateSheetObject();
                        }
                        break;
                    case (int)Mode.Timing:
                        if (BossCount <= 0)
                        {
                            CreateBossObject();
                        }
                        break;
                }
            }
        }


        private void PlayerController_PlayerDied()
        {
            GameOver();
        }

        /// <summary>
        /// Applies the chosen mode's starting layout. Endless starts the obstacle x 0.5 past
        /// border[0].x; Gate and Timing add a milestone at 7, move the player to 0.65 past
        /// border[0].x and place the starting columns. Both branches set the player's left limit to
        /// border[0].x + 0.65.
        /// </summary>
        public void UIManager_SetMode()
        {
            switch (gameMode)
            {
                case (int)Mode.Endless:
                    mileStones = BoundaryController.Instance.border[0].x + 0.5f;
                    playerController.LimitLeft = BoundaryController.Instance.border[0].x + 0.65f;
                    break;
                case (int)Mode.Gate:
                case (int)Mode.Timing:
                    playerController.MileStoneList.Add(7);
                    playerController.transform.position = new Vector3(BoundaryController.Instance.border[0].x + 0.65f, playerController.transform.position.y, 0);
                    playerController.LimitLeft = BoundaryController.Instance.border[0].x + 0.65f;
                    StartCoroutine(InitializeMode1());
                    break;
            }
        }

        public void PrepareGame()
        {
            GameState = GameState.Prepare;
            // On a restart the Prepare state is skipped and play begins at once. Clearing the flag
            // makes a later normal load wait in Prepare again.
            if (isRestart)
            {
                isRestart = false;
                StartGame();
            }
        }

        public void StartGame()
        {
            GameState = GameState.Playing;

            if (SoundManager.Instance.background != null)
            {
                SoundManager.Instance.PlayMusic(SoundManager.Instance.background, true);
            }
        }

        /// <summary>
        /// Stops the music before the game-over sound, then sets the GameOver state, counts the
        /// game in the static GameCount, which survives reloads, and calls CallShowAds on the
        /// camera's Service.
        /// </summary>
        public void GameOver()
        {
            if (SoundManager.Instance.background != null)
            {
                SoundManager.Instance.StopMusic();
            }

            SoundManager.Instance.PlaySound(SoundManager.Instance.gameOver, false, true);
            GameState = GameState.GameOver;
            GameCount++;
            service.CallShowAds();
        }

        private static bool isRestart = false;

        public void RestartGame(float delay = 0)
        {
            // The flag is set before the reload so the next scene's GameManager starts playing
            // without waiting in Prepare.
            isRestart = true;
            StartCoroutine(CRRestartGame(delay));
        }

        private IEnumerator CRRestartGame(float delay = 0)
        {
            yield return new WaitForSeconds(delay);

            // Reload current level
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        // HIDE THE PLAYER
        public void HidePlayer()
        {
            if (playerController != null)
            {
                playerController.gameObject.SetActive(false);
            }
        }

        // SHOW THE PLAYER
        public void ShowPlayer()
        {
            if (playerController != null)
            {
                playerController.gameObject.SetActive(true);
            }
        }

        private float CreateObstacleObject()
        {
            // The int overload of Random.Range excludes its upper bound, so the gap ahead is 4 or
            // 5 units and quantity is 1 or 2.
            float _gamePlay = UnityEngine.Random.Range(4, 6);
            quantity = UnityEngine.Random.Range(1, 3);
            GameObject _object;
            GameObject _objectSub;

            float Posy = 0;
            // Default band for the item spawned beside the obstacle; the branches below narrow it.
            maxY = 4.5f;
            minY = 0.3f;
            int _randomObject;
            if (quantity == 1)
            {
                // One obstacle of type 0 to 3, placed at a random height taken from that type's
                // own list.
                _randomObject = UnityEngine.Random.Range(0, 4);
                _object = ObjectPool.Instance.GetObjectForType(NameObjectArray[_randomObject], true);
                Posy = LimitPosyList[_randomObject][UnityEngine.Random.Range(0, LimitPosyList[_randomObject].Length)];
                _object.transform.position = new Vector3(mileStones + _gamePlay, Posy, 0);
                // A piece above ground caps the band 0.7 below it, so a Stone at 3 gives maxY 2.3.
                // A column at or below 0 instead raises minY above its top, so one at -1 gives
                // minY 3.3. The name checks work because the pool gives each copy its prefab's
                // name.
                if (Posy > 0)
                {
                    maxY = Posy - 0.7f;
                }
                else if (_object.name.Equals("StoneColumn"))
                {
                    minY = Posy + 4.3f;
                }
                else if (_object.name.Equals("Stone"))
                {
                    minY = Posy + 1.3f;
                }

            }
            else
            {
                // Two obstacles stacked with a gap between them: either a Stone at ground level
                // under a high Stone or StoneColumn, or a low StoneColumn under a higher piece.
                int _randomObjectSub = UnityEngine.Random.Range(0, 2);
                if (_randomObjectSub == 0)
                {
                    _objectSub = ObjectPool.Instance.GetObjectForType(NameObjectArray[_randomObjectSub], true);
                    _objectSub.transform.position = new Vector3(mileStones + _gamePlay, 0, 0);

                    _randomObject = UnityEngine.Random.Range(0, 2); // 0 is Stone, 1 is StoneColumn
                    _object = ObjectPool.Instance.GetObjectForType(NameObjectArray[_randomObject], true);
                    if (_object.name.Equals("Stone"))
                    {
                        // Starting at index 3 of the Stone list or at index 5 of the StoneColumn
                        // list limits the upper piece to heights from 2.5 to 5.5.
                        Posy = LimitPosyList[_randomObject][UnityEngine.Random.Range(3, LimitPosyList[_randomObject].Length)];
                    }
                    else
                    {
                        Posy = LimitPosyList[_randomObject][UnityEngine.Random.Range(5, LimitPosyList[_randomObject].Length)];
                    }
                    _object.transform.position = new Vector3(mileStones + _gamePlay, Posy, 0);
                    minY = 1.3f;
                    maxY = Posy - 0.7f;
                }
                else
                {
                    // The lower column sits at y -2 or -1, and setting minY 4.3 above it keeps the
                    // item clear of the column's top.
                    Posy = UnityEngine.Random.Range(-2, 0);
                    _objectSub = ObjectPool.Instance.GetObjectForType(NameObjectArray[_randomObjectSub], true);
                    _objectSub.transform.position = new Vector3(mileStones + _gamePlay, Posy, 0);
                    minY = Posy + 4.3f;
                    _randomObject = UnityEngine.Random.Range(0, 2);
                    int DistanceGap = 0;
                    // Finds the first candidate height at least 1.5 above Posy + 4. For a lower
                    // column at -1 that is 4.5, at index 7 of the Stone list, so the upper piece
                    // lands at 4.5 or higher.
                    for (int i = 0; i < LimitPosyList[_randomObject].Length; i++)
                    {
                        if (LimitPosyList[_randomObject][i] - (Posy + 4) >= 1.5f)
                        {
                            DistanceGap = i;
                            break;
                        }
                    }
                    _object = ObjectPool.Instance.GetObjectForType(NameObjectArray[_randomObject], true);
                    Posy = LimitPosyList[_randomObject][UnityEngine.Random.Range(DistanceGap, LimitPosyList[_randomObject].Length)];
                    maxY = Posy - 0.7f;
                    _object.transform.position = new Vector3(mileStones + _gamePlay, Posy, 0);
                }

            }
            // Adds a chain at the obstacle's position only when that obstacle is a Stone or
            // StoneColumn placed above ground; in the two-obstacle case this checks the upper
            // piece.
            if (_object.transform.position.y > 0 &&(_randomObject !=2 &&_randomObject!=3))
            {
                GameObject _cl = ObjectPool.Instance.GetObjectForType("Chain", true);
                _cl.transform.position = _object.transform.position;
            }

            // The returned x becomes the new mileStones.
            return mileStones + _gamePlay;
        }

        private void CreateSheetObject()
        {
            // Places one to three sheets, each at a different x taken from three slots 3, 2 and 1
            // units left of border[2].x. Removing each used slot keeps the sheets apart, and three
            // slots cover the largest count.
            SheetCount = UnityEngine.Random.Range(1, 4);
            List<float> _limit = new List<float> { BoundaryController.Instance.border[2].x - 3, BoundaryController.Instance.border[2].x - 2, BoundaryController.Instance.border[2].x - 1 };
            for (int i = 1; i <= SheetCount; i++)
            {
                int _randomLimit = UnityEngine.Random.Range(0, _limit.Count);
                float _Posx = _limit[_randomLimit];
                _limit.RemoveAt(_randomLimit);
                // Index 9 or 10 selects ShortSheet or LongSheet.
                string _type = NameObjectArray[UnityEngine.Random.Range(9, 11)];
                GameObject _object = ObjectPool.Instance.GetObjectForType(_type, true);
                SheetController _sheetController = _object.GetComponent<SheetController>();

                // Each sheet starts at height 7.5 and gets a random target height between 0.5 and
                // 4.5.
                _object.transform.position = new Vector3(_Posx, 7.5f, 0);
                _sheetController.posY = UnityEngine.Random.Range(0.5f, 4.5f);

                // With moveSheetFrequency at 0.5, about half the sheets move. A still sheet gets a
                // chain parented one unit above it, so the chain travels with the sheet.
                if (UnityEngine.Random.value <= moveSheetFrequency)
                {
                    _sheetController.isMove = true;

                }
                else
                {
                    _sheetController.isMove = false;
                    GameObject _buildChain = ObjectPool.Instance.GetObjectForType("Chain", true);
                    var posBuildChain = _object.transform.position;
                    posBuildChain.y += 1;
                    _buildChain.transform.position = posBuildChain;
                    _buildChain.transform.parent = _object.transform;
                }
            }
        }

        private void CreateDiamondPowerUp(float _mileStone, float _min, float _max)
        {
            // The chance of a power-up is (1 - coinFrequency) * powerUpFrequency, which is 0.9 *
            // 0.1 = 0.09 with the default values.
            if (UnityEngine.Random.value <= coinFrequency)
            {
                // With one obstacle the diamond can go anywhere in the band; with two it sits at
                // one edge of the gap.
                if (quantity == 1)
                {
                    GameObject _object = ObjectPool.Instance.GetObjectForType("Diamond", true);
                    _object.transform.position = new Vector3(_mileStone, UnityEngine.Random.Range(_min, _max), 0);
                }
                else
                {
                    float Posy;
                    if (UnityEngine.Random.Range(0, 2) < 1)
                    {
                        Posy = _min;
                    }
                    else
                    {
                        Posy = _max;
                    }
                    GameObject _object = ObjectPool.Instance.GetObjectForType("Diamond", true);
                    _object.transform.position = new Vector3(_mileStone, Posy, 0);
                }
            }
            else
            {
                if (UnityEngine.Random.value <= powerUpFrequency)
                {
                    // At the cap no power-up spawns, and this roll is simply used up.
                    if (PowerCount >= powerMax)
                    {
                        return;
                    }
                    PowerCount++;
                    // Indices 4 to 8 select SuperPower, SlowPower, GlassesPower, MagnetPower or
                    // CoinPower.
                    GameObject _object = ObjectPool.Instance.GetObjectForType(NameObjectArray[UnityEngine.Random.Range(4, 9)], true);
                    _object.transform.position = new Vector3(_mileStone, UnityEngine.Random.Range(_min, _max), 0);
                }
            }
        }

        private void CreateBossObject()
        {
            // Counting the boss before spawning it means Update spawns no further boss while
            // BossCount is above zero.
            BossCount++;
            GameObject _object = ObjectPool.Instance.GetObjectForType("Boss", true);
            Vector3 _objectPos = new Vector3(BoundaryController.Instance.border[2].x - 1, 7.5f, 0);

            _object.transform.position = _objectPos;
            // The new boss is added to the player's TargetList.
            playerController.TargetList.Add(_object.transform);
        }


    }
}
