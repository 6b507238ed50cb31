/*
 * Makes the camera follow the player along x, moving only forward, and after game over shakes it
 * vertically. Start caches the starting position and the player's x. LateUpdate then tracks the
 * player. ShakeCamera re-enables the script with a shake strength that drops each frame.
 */
using UnityEngine;

namespace HopIn {
	public class MoveCamera : MonoBehaviour {
		public float shakeDecayValue;
		public float shakeIntensityValue;
		private float shakeDecay;
		private float shakeIntensity;
		private float lastX;

		private Vector3 orgPos;
		private GameManager gameManager;

		void Start() {
			gameManager = GameManager.instance;
			if (gameManager.Player == null) {
				GetComponent<MoveCamera>().enabled = false;
				return;
			}
			orgPos = transform.position;
			lastX = GameManager.instance.Player.transform.position.x;
		}

		void LateUpdate() {
			// Moving only when the player's x reaches the last recorded x keeps the camera from
			// ever scrolling back.
			if (gameManager.Player.transform.position.x >= lastX) {
				transform.position = new Vector3(gameManager.Player.transform.position.x + GameManager.instance.Delta,
					this.transform.position.y, transform.position.z);
				lastX = gameManager.Player.transform.position.x;
			}

			if (shakeIntensity > 0 && GameManager.instance.IsGameOver) {
				// Only the y of the random offset is kept, so the shake never disturbs the
				// horizontal follow.
				Vector3 newPos = orgPos + Random.insideUnitSphere * shakeIntensity;
				transform.position = new Vector3(transform.position.x, newPos.y, transform.position.z);
				shakeIntensity -= shakeDecay;
			}

			if (!GameManager.instance.IsGameOver) {
				transform.position = new Vector3(transform.position.x, orgPos.y, transform.position.z);
			}
		}

		public void ShakeCamera() {
			orgPos = this.transform.position;
			shakeIntensity = shakeIntensityValue;
			shakeDecay = shakeDecayValue;
			// Game over has just disabled this script; the shake runs in LateUpdate.
			enabled = true;
		}
	}
}
