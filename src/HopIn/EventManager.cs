/*
 * Connects the static events of MovePlayer and MenuManager to handlers on sibling components and
 * on the camera. Awake caches the components, OnEnable subscribes them, and OnDisable removes the
 * same set so no handlers stay on the static events after the object is disabled. The eye handlers
 * depend on the stored character selection read at each of those two moments.
 */
using UnityEngine;

namespace HopIn
{
    public class EventManager : MonoBehaviour
    {
        Looper looper;
        MenuManager menuManeger;
        GameManager gameManager;
        MoveCamera moveCamera;
        CharactersCtrl charCtrl;
        AudioManager audioManager;

        void Awake()
        {
            looper = GetComponent<Looper>();
            menuManeger = GetComponent<MenuManager>();
            // GameManager is taken from this object rather than from the static instance, so it
            // must sit on the same GameObject, and its mainCamera must be assigned.
            gameManager = GetComponent<GameManager>();
            audioManager = GetComponent<AudioManager>();
            moveCamera = gameManager.mainCamera.GetComponent<MoveCamera>();
            charCtrl = GetComponent<CharactersCtrl>();
        }
        void OnEnable()
        {

            MovePlayer.OnLoopItemps += looper.NewLoopObjPos;
            MovePlayer.OnScoreUp += menuManeger.ShowScore;
            // On game over, the handlers run in the order they were added: menu, then looper, then
            // camera shake.
            MovePlayer.OnGameOver += menuManeger.ShowGameOverMenu;
            MovePlayer.OnGameOver += looper.GameOver;
            MovePlayer.OnGameOver += moveCamera.ShakeCamera;
            MovePlayer.OnHop += charCtrl.Hop;
            MenuManager.OnRestart += charCtrl.MoveBallReload;
            MenuManager.OnRestart += looper.GameObjInitPos;
            MenuManager.OnRestart += audioManager.ReloadPlayerAudio;
            // Only MovedEye has an eye, so only then are these eye handlers subscribed.
            if ((PlayerPrefs.GetString(gameManager.strSelectedCharacter)).Contains("MovedEye"))
            {
                MovePlayer.OnGameOver += charCtrl.EyeDeactive;
                MovePlayer.OnEyeInCircle += charCtrl.EyeInCenter;
                MenuManager.OnRestart += charCtrl.EyeSetUpInitProperties;
            }
            
            

        }
        void OnDisable()
        {
            MovePlayer.OnLoopItemps -= looper.NewLoopObjPos;
            MovePlayer.OnScoreUp -= menuManeger.ShowScore;
            MovePlayer.OnHop -= charCtrl.Hop;
            MovePlayer.OnGameOver -= menuManeger.ShowGameOverMenu;
            MovePlayer.OnGameOver -= looper.GameOver;
            MovePlayer.OnGameOver -= moveCamera.ShakeCamera;
            MenuManager.OnRestart -= charCtrl.MoveBallReload;
            MenuManager.OnRestart -= looper.GameObjInitPos;
            MenuManager.OnRestart -= audioManager.ReloadPlayerAudio;
            // This mirrors OnEnable only if the stored selection is the same at both times;
            // removing a handler that was never added has no effect on a C# event.
            if ((PlayerPrefs.GetString(gameManager.strSelectedCharacter)).Contains("MovedEye"))
            {
                MovePlayer.OnGameOver -= charCtrl.EyeDeactive;
                MovePlayer.OnEyeInCircle -= charCtrl.EyeInCenter;
                MenuManager.OnRestart -= charCtrl.EyeSetUpInitProperties;
            }


        }
       
    

    } 
}
