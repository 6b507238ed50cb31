/*
 * Drives the player ball. A tap, Space or D gives it a fixed velocity and a 34-degree tilt, and
 * its trigger and collision contacts decide scoring and the end of the round. The body stays
 * kinematic (frozen) until the first hop after each reset. Scores and state changes go out through
 * static events that other scripts subscribe to. Game over sets the shared GameManager flag,
 * freezes the body, shows the hurt effect where the ball was and stops the camera script, and
 * SetUpInitProperties puts everything back for a new round.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HopIn {
    
    public class MovePlayer: MonoBehaviour {

        public delegate void GamePlayAction();

        public delegate void GlobalGameAction();

        public delegate void MenuAction(int score, GameObject obj);

        /// <summary>
        /// The events are static, so subscribers attach without a reference to this player. Each
        /// raise is null-checked because an event with no handlers is null.
        /// </summary>
        public static event GamePlayAction OnLoopItemps;

        public static event GamePlayAction OnHop;

        public static event GlobalGameAction OnGameOver;

        public static event MenuAction OnScoreUp;

        public static event GamePlayAction OnEyeInCircle;

        /// <summary>
        /// Holds the side of a circle the ball touched first. It stays None until AboveCircle or
        /// UnderCircle is hit, and it goes back to None only after a scoring crossing in
        /// CircleCross.
        /// </summary>
        Direction BallFlyTo;

        Service service;

        public float velocityX;
        public float velocityY;


        Rigidbody2D rigidPlayer;
        SpriteRenderer spriteRenPlayer; 
        SpriteRenderer spriteRenHurtsEff;
        CircleCollider2D circleCollPlayer;

        GameManager gameManager;

        enum Direction {
            None, Down, Up
        }


        //rotate
        Quaternion targetRotation;
        Animator animHurtsEff;


        Vector3 initPlayerPos;

        /// <summary>
        /// GameOver clears this and a reset sets it again; Update ignores all input while it is
        /// false.
        /// </summary>
        bool canPlay;


        /// <summary>
        /// Captured in Awake, before GameOver can set gravity to zero, so a reset restores the
        /// configured value.
        /// </summary>
        float gravityInit;



        void Awake() {
            initPlayerPos = transform.position;
            rigidPlayer = GetComponent<Rigidbody2D>();
            spriteRenPlayer = GetComponent<SpriteRenderer>();
            circleCollPlayer = GetComponent<CircleCollider2D>();
            gravityInit = rigidPlayer.gravityScale;
        }

        void Start() {

            gameManager = GameManager.instance;

            spriteRenHurtsEff = gameManager.hurtsEffect.GetComponent<SpriteRenderer>();
            animHurtsEff = gameManager.hurtsEffect.GetComponent<Animator>();


            rigidPlayer = GetComponent<Rigidbody2D>();
            spriteRenPlayer = GetComponent<SpriteRenderer>();
            circleCollPlayer = GetComponent<CircleCollider2D>();

            spriteRenHurtsEff.enabled = false;

            animHurtsEff.SetBool("IsHurt", false);

            circleCollPlayer.enabled = true;
            spriteRenPlayer.enabled = true;

            rigidPlayer.isKinematic = true;
            rigidPlayer.gravityScale = gravityInit;

            BallFlyTo = Direction.None;

            canPlay = true;

            tapCount = 0;


            // Places the player Delta units left of the camera centre and keeps the start y and z;
            // for example, camera x 10 with Delta 3 gives x 7.
            float widthCam = gameManager.mainCamera.transform.position.x - gameManager.Delta;

            transform.position = new Vector3(widthCam, initPlayerPos.y, initPlayerPos.z);
            transform.rotation = Quaternion.Euler(Vector3.zero);
            targetRotation = Quaternion.Euler(Vector3.zero);

            SetUpInitProperties();
        }



        /// <summary>
        /// Raycasts against every UI raycaster of the current EventSystem at the given screen point
        /// and returns true if anything was hit. This lets a touch on a button skip the hop.
        /// </summary>
        public bool IsPointerOverUIObject(Vector2 screenPosition) {

            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);

            var results = new System.Collections.Generic.List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        /// <summary>
        /// Restores the start state. The collider and sprite come back on, the hurt effect is
        /// hidden, the body is frozen with its original gravity and the entry side is cleared.
        /// Input is re-enabled, and tapCount goes back to zero so the next tap again unfreezes the
        /// body and hides the menu prompts.
        /// </summary>
        public void SetUpInitProperties() {

            rigidPlayer = GetComponent<Rigidbody2D>();
            spriteRenPlayer = GetComponent<SpriteRenderer>();
            circleCollPlayer = GetComponent<CircleCollider2D>();



            spriteRenHurtsEff.enabled = false;

            animHurtsEff.SetBool("IsHurt", false);



            circleCollPlayer.enabled = true;
            spriteRenPlayer.enabled = true;



            rigidPlayer.isKinematic = true;
            rigidPlayer.gravityScale = gravityInit;


            BallFlyTo = Direction.None;

            canPlay = true;

            tapCount = 0;


            float widthCam = gameManager.mainCamera.transform.position.x - gameManager.Delta;

            transform.position = new Vector3(widthCam, initPlayerPos.y, initPlayerPos.z);
            transform.rotation = Quaternion.Euler(Vector3.zero);
            targetRotation = Quaternion.Euler(Vector3.zero);
        }


        void Update() {

            // No input is read after game over, whether canPlay was cleared locally or the flag
            // was set elsewhere.
            if (!canPlay) {
                return;
            }

            if (gameManager.IsGameOver) {
                return;
            }


            // Space, D and a newly begun first touch each trigger one hop; only one is handled per
            // frame.
            if (Input.GetKeyDown(KeyCode.Space)) {
                Movement();
            }

            else if (Input.GetKeyDown(KeyCode.D)) {
                Movement();
            }

            else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
                if (IsPointerOverUIObject(Input.mousePosition)) {
                    return;
                }

                else {
                    Movement();
                }
            }
        }

        void LateUpdate() {

            if (!GameManager.instance.IsGameOver) {
                gameManager.hurtsEffect.transform.position = transform.position;
            }

            // This compares the quaternion's z component, not an angle, so no rotation happens
            // while the target is the identity rotation set on reset. After one hop the target z
            // is about -0.29 and the sprite eases toward it at five times the frame time.
            if (!Mathf.Approximately(targetRotation.z, 0f)) {
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 5f);
            }
        }

        int tapCount;

        void Movement() {
            // Only the first hop of a round unfreezes the physics body and hides the back button
            // and tap prompt.
            if (tapCount == 0) {
                MenuManager.instance.backButton.SetActive(false);
                rigidPlayer.isKinematic = false;
                MenuManager.instance.tapToJump.SetActive(false);
            }

            // The velocity is replaced, not added, so every hop gives the same impulse whatever
            // the current fall speed is.
            rigidPlayer.velocity = new Vector2(velocityX, velocityY);
            // The tilt builds on the current angle: each hop turns the target 34 degrees further
            // clockwise.
            float newRotZ = transform.eulerAngles.z - 34;
            targetRotation = Quaternion.Euler(0f, 0f, newRotZ);
            if (OnHop != null)
                OnHop();

            AudioManager.instance.PlayHop();
            tapCount ++;
        }

        void OnCollisionEnter2D(Collision2D coll) {
            if (coll.collider.name == "СirclePartDown") {
                AudioManager.instance.PlayBounce();
            }
            else if (coll.collider.name.Contains("Line")) {
                GameOver();
            }
        }

        void OnTriggerEnter2D(Collider2D other) {

            if (other.name == "CameraEdge") {
                GameOver();
            }

            else if (other.name.Contains("LoopColliderItems")) {
                if (OnLoopItemps != null)
                    OnLoopItemps();
            }

            else if (other.name.Contains("Acorn")) {
                // The acorn is deactivated before scoring so it cannot be collected twice; it is
                // worth 1 point.
                other.gameObject.SetActive(false);

                AudioManager.instance.PlayAcornPickup();
                if (OnScoreUp != null)
                    OnScoreUp(1, other.gameObject);
            }

            else if (other.name == "AboveCircle") {
                // Entering from above marks Down, and then touching UnderCircle scores 2. Entering
                // from below marks Up, and then touching AboveCircle scores 3. A repeat touch on
                // the same side does nothing.
                if (BallFlyTo == Direction.None) {
                    BallFlyTo = Direction.Down;
                }

                else if (BallFlyTo == Direction.Up) {
                    CircleCross(3, other.gameObject);
                }
            }

            else if (other.name == "UnderCircle") {
                if (BallFlyTo == Direction.None) {
                    BallFlyTo = Direction.Up;
                }

                else if (BallFlyTo == Direction.Down) {
                    CircleCross(2, other.gameObject);
                }
            }
        }

        void GameOver() {


            gameManager.IsGameOver = true;


            canPlay = false;

            // Turning off the collider stops any further collisions or triggers from firing after
            // the round ends.
            circleCollPlayer.enabled = false;

            rigidPlayer.gravityScale = 0;
            rigidPlayer.isKinematic = true;

            spriteRenPlayer.enabled = false;
            spriteRenHurtsEff.enabled = true;

            animHurtsEff.SetBool("IsHurt", true);

            // Stops the camera from following, so the scene freezes on the point where the ball
            // died.
            Camera.main.GetComponent<MoveCamera>().enabled = false;

            AudioManager.instance.PlayGameOver();

            if (OnGameOver != null)
                OnGameOver();


            // Calls the Android activity method only outside the editor, since the Java bridge
            // needs a device; both bridge objects are released at the end of the block.
            if (!Service.UnityEditor) {


                using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("show_Inter_Ad");
            }

        }

        void CircleCross(int scoresToAdd, GameObject circleObj) {
            if (OnScoreUp != null)
                OnScoreUp(scoresToAdd, circleObj);


            if (OnEyeInCircle != null)
                OnEyeInCircle();

            AudioManager.instance.PlayInCircle();

            // The trigger object must be a child of an object that carries a Circle component.
            Circle circle = circleObj.transform.parent.gameObject.GetComponent<Circle>();

            circle.Hide();

            circle.CirleColorChange();

            // Clearing the side lets the next circle be entered fresh.
            BallFlyTo = Direction.None;
            canPlay = true;
        }
    }
}
