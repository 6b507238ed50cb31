/*
 * Scrolls background clouds and mountains left at separate speeds to give depth. Clouds always
 * move, but mountains move only while the player's body has a positive x velocity. Two
 * self-restarting coroutines, on 8- and 13-second intervals, move pieces that have drifted too far
 * from the player to sit one width past an anchor piece chosen by Looper. Mountains are no longer
 * moved forward after game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HopIn {
    public class Parallax: MonoBehaviour {

        public List<Transform> clouds;
        public List<Transform> mountains;

        public float speedClouds;
        public float speedMountains;


        Rigidbody2D rigidPlayer;

        GameManager gameManager;
        Looper looper;

        float mountainWidth;
        float cloudBlockWidth;

        enum ParallaxedObj {
            Cloud, Mountain
        }

        void Awake() {
            // The widths come from the first element's box collider times its scale, so every
            // piece in a list is treated as having that width.
            mountainWidth = mountains[0].GetComponent<BoxCollider2D>().size.x * mountains[0].transform.localScale.x;
            cloudBlockWidth = clouds[0].GetComponent<BoxCollider2D>().size.x * clouds[0].transform.localScale.x;
        }

        void Start() {
            gameManager = GameManager.instance;
            rigidPlayer = gameManager.Player.GetComponent<Rigidbody2D>();

            looper = GetComponent<Looper>();

            StartCoroutine(Check(8, ParallaxedObj.Cloud, clouds));
            StartCoroutine(Check(13, ParallaxedObj.Mountain, mountains));
        }

        void Update() {
            for (int i = 0; i < clouds.Count; i++) {
                clouds[i].Translate(Vector3.left * Time.deltaTime * speedClouds);
            }

            if (rigidPlayer.velocity.x > 0) {
                for (int i = 0; i < mountains.Count; i++) {
                    mountains[i].Translate(Vector3.left * Time.deltaTime * speedMountains);
                }
            }

        }

        /// <summary>
        /// Runs RePlace at once, then starts a fresh copy of itself after each wait and ends, which
        /// gives an endless repeat.
        /// </summary>
        IEnumerator Check(float waitTime, ParallaxedObj pObj, List<Transform> pList) {
            if (pObj == ParallaxedObj.Cloud) {
                RePlace(clouds, cloudBlockWidth);
            }

            else if (pObj == ParallaxedObj.Mountain && !gameManager.IsGameOver) {
                RePlace(mountains, mountainWidth);
            }
           
            yield return new WaitForSeconds(waitTime);
            StartCoroutine(Check(waitTime, pObj, pList));
        }

        void RePlace(List<Transform> list, float xOffset) {
            for (int i = 0; i < list.Count; i++) {
                // This repeats once per element, so several pieces can move in one pass.
                Transform[] firstLast = looper.DefineLastFirst(list);

                Transform lastObj = firstLast[0];
                float distanceFromPlayerToLastX =
                    Mathf.Abs(gameManager.Player.transform.position.x - lastObj.position.x);

                // For example, with width 20, the player at x 5 and element 0 at -20, the distance
                // is 25, so that piece moves to the anchor's x plus 20.
                if (distanceFromPlayerToLastX > xOffset) {
                    Transform firstObj = firstLast[1];

                    lastObj.position = new Vector3(
                        firstObj.position.x + xOffset,
                        lastObj.position.y,
                        lastObj.position.z
                        );
                }
            }
        }
    }
}
