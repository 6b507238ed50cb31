/*
 * Keeps the camera at its starting offset from the player and shakes it in place when the player
 * dies. While playing in Endless mode, Update smooths toward the player's position plus that
 * offset but keeps its own height. Each frame the player is alive refreshes the shake origin and
 * timer, so the shake centres on the last live position and lasts shakeDuration.
 */
using UnityEngine;

namespace ValleLix
{
    public class CameraController : MonoBehaviour
    {
        public PlayerController playerController;   // Reference to player

        private Vector3 originalDistance;           // Original distance between camera and player

        [Header("Camera Follow Smooth-Time")]
        public float smoothTime = 0.1f;             // Camera follow time

        private Vector3 velocity = Vector3.zero;    // Velocity of camera

        [Header("Shaking Effect")]
        public float shakeDuration = 0.1f;          // Time to vibrate the camera
        public float shakeAmount = 0.2f;            // The magnitude of the vibration

        [HideInInspector]
        public Vector3 originalPos;

        private float currentShakeDuration;
        private float timeShake;

        private const float timShakeDelay = 0.01f;

        /// CLASS METHODS
        // Use this for initialization
        void Start()
        {
            playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
            // Captured once at start; both following and FixPosition reuse it.
            originalDistance = transform.position - playerController.transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            ///DIRECTLY FOLLOW THE PLAYER X
            if (GameManager.Instance.GameState == GameState.Playing && GameManager.gameMode == (int)Mode.Endless)
            {
                Vector3 targetPosition = playerController.transform.position + originalDistance;
                // Height is held, so only x and z follow the player.
                targetPosition.y = transform.position.y;
                transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
            }
            if (playerController.IsDie)
                Shake();
            else
            {
                // Refreshed every live frame, so Shake starts from a full timer and the latest
                // position.
                originalPos = transform.position;
                currentShakeDuration = shakeDuration;
            }
        }

        public void FixPosition()
        {
            // Snaps to the offset at once, height included, with no smoothing.
            transform.position = playerController.transform.position + originalDistance;
        }

        /// <summary>
        /// Shake the camera.
        /// </summary>
        void Shake()
        {
            currentShakeDuration -= Time.deltaTime;
            if (currentShakeDuration > 0)
            {
                timeShake += Time.deltaTime;
                // Jumps to a new random point at most once per 0.01 seconds, within a sphere of
                // radius shakeAmount around the recorded spot.
                if (timeShake > timShakeDelay)
                {
                    transform.position = originalPos + Random.insideUnitSphere * shakeAmount;
                    timeShake = 0;
                }

            }
            else
            {
                // After the timer runs out, the camera stays at the recorded spot.
                transform.position = originalPos;
            }

        }

    }
}
