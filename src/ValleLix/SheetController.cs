/*
 * A pooled sheet that, each time it is enabled, picks a random HP with a matching sprite, joins
 * the player's target list and drops toward posY, optionally bobbing between fixed Y bounds while
 * carrying two pooled gears. Each player trigger contact adds score and lowers HP. Above zero it
 * swaps the sprite and shakes. At zero it leaves the target list, lowers the game's sheet count,
 * spawns an effect and maybe a diamond or power-up, then returns its children and itself to the
 * pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class SheetController : MonoBehaviour
    {
        [SerializeField] private float speedVer = 2f;
        private SpriteRenderer spriteRenderUnit;//unit sprite renderr
        private PlayerController playerController;//player controller
        [SerializeField, Tooltip("sprite of Sheet will be load base on HP")] private Sprite[] sheetState = new Sprite[0];//change sprite base on HP

        private int healPoint;
        [SerializeField] private float[] posYGear = new float[2];
        private float maxY = 4.5f;
        private float minY = .5f;

        private float shakeDuration = 0.1f;//how long the Shake effect is.
        private Vector3 originalPos;
        public float posY { get; set; }//target position on axis Y

        public bool isMove { get; set; }

        private void Awake()
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            spriteRenderUnit = transform.GetComponent<SpriteRenderer>();
        }
        private void OnEnable()
        {
            // Integer Random.Range excludes the max, so HP is 1..Length; with 3 sprites HP is 1, 2
            // or 3, and it indexes sheetState[0..2]. An empty array gives HP 1 and sheetState[0]
            // then throws.
            healPoint = UnityEngine.Random.Range(1, sheetState.Length + 1);
            spriteRenderUnit.sprite = sheetState[healPoint - 1];
            // Both coroutines start together, but the 0.1 s and 0.2 s waits mean posY and isMove
            // are read only after those delays.
            StartCoroutine(ActiveMove());
            StartCoroutine(FallDown());
        }

        /// <summary>Sheet Fall Down Coroutine</summary>
        private IEnumerator FallDown()
        {
            yield return new WaitForSeconds(.2f);

            playerController.TargetList.Add(transform);

            float t = 0;
            float startY = transform.position.y;

            while (t < 2)
            {
                // Falling stops once at or below posY. If t reaches 2 first, the loop ends without
                // starting MoveVer.
                if (transform.transform.position.y <= posY)
                {
                    if (isMove)//move up down
                        StartCoroutine(MoveVer(speedVer));
                    yield break;
                }

                t += Time.deltaTime;

                float fraction = t / 2f;
                // The lerp factor is t times 2.5, and Mathf.Lerp clamps it at 1, so the sheet
                // lands after about 0.4 s; at t = 0.2 it is halfway.
                float newY = Mathf.Lerp(startY, posY, fraction * 5f);
                Vector3 newPos = transform.position;
                newPos.y = newY;
                transform.position = newPos;

                yield return null;
            }
        }

        /// <summary>sheep move upn down coroutine</summary>
        /// <param name="_speed">speed Ver</param>
        private IEnumerator MoveVer(float _speed)
        {
            while (true)
            {
                // Moves down to minY (0.5), then up to maxY (4.5), repeating until the object is
                // disabled, at _speed units per second.
                while (transform.position.y > minY)
                {
                    transform.position += Vector3.down * Time.deltaTime * _speed;
                    yield return null;
                }
                while (transform.position.y < maxY)
                {
                    transform.position += Vector3.up * Time.deltaTime * _speed;
                    yield return null;
                }
            }
        }

        private IEnumerator ActiveMove()
        {
            yield return new WaitForSeconds(.1f);
            if (isMove)//auto gear
            {
                // Two gears are placed at the offsets posYGear[0] and posYGear[1] and parented to
                // the sheet, so they move with it.
                for (int i = 0; i < 2; i++)
                {
                    GameObject gearTemp = ObjectPool.Instance.GetObjectForType("Gear", true);
                    gearTemp.transform.position =
                        new Vector3(transform.position.x, transform.position.y + posYGear[i], 0);
                    gearTemp.transform.parent = transform;
                }
            }
        }

        /// <summary>Sheep Get Player Touch</summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            // Contacts are ignored while the player is dead.
            if (other.tag.Equals("Player") && !playerController.IsDie)
            {
                ScoreManager.Instance.AddScore(2);
                healPoint--;
                if (healPoint <= 0)
                {
                    playerController.TargetList.Remove(transform);

                    GameManager.Instance.SheetCount--;
                    StartCoroutine(DropCollect());
                }
                else
                {
                    // Remaining HP picks the sprite; HP going from 3 to 2 shows sheetState[1].
                    spriteRenderUnit.sprite = sheetState[healPoint - 1];
                    StartCoroutine(Shake());
                }
            }
        }

        /// <summary>Shake When Hit Trigger</summary>
        private IEnumerator Shake()
        {
            // The start position is captured here and restored at the end. Any movement made
            // during the shake, such as bobbing, is undone.
            originalPos = transform.position;
            float currentShakeDuration = shakeDuration;

            while (currentShakeDuration > 0)
            {
                // Jitter within a 0.15 radius, including z, for roughly 0.1 s.
                transform.position = originalPos + UnityEngine.Random.insideUnitSphere * 0.15f;
                currentShakeDuration -= Time.deltaTime;
                yield return null;
            }
            transform.position = originalPos;
        }

        /// <summary>reset sheep PowerUP,ObjectPivot</summary>
        private IEnumerator DropCollect()
        {
            yield return new WaitForSeconds(.05f);
            GameObject tempObj = ObjectPool.Instance.GetObjectForType("SheetEfx", true);
            tempObj.transform.position = new Vector3(transform.position.x, transform.position.y + 1, 0);

            // Separate random draws: the diamond is checked first. A power-up is tried only when
            // no diamond drops, and only while PowerCount is below powerMax.
            if (UnityEngine.Random.value < GameManager.Instance.coinFrequency)
            {
                GameObject tempCoin = ObjectPool.Instance.GetObjectForType("Diamond", true);
                tempCoin.transform.position = transform.position;
            }
            else if (UnityEngine.Random.value <= GameManager.Instance.powerUpFrequency && GameManager.Instance.PowerCount < GameManager.Instance.powerMax)
            {
                GameManager.Instance.PowerCount++;
                // Integer Range(4, 9) picks a name at index 4 to 8.
                GameObject tempPower = ObjectPool.Instance.GetObjectForType(GameManager.Instance.NameObjectArray[UnityEngine.Random.Range(4, 9)], true);
                tempPower.transform.position = transform.position;
            }

            if (transform.childCount > 0)//remove Ojbect pivot
            {
                Transform[] children = this.transform.GetComponentsInChildren<Transform>();
                // GetComponentsInChildren includes this transform at index 0, so j starts at 1;
                // grandchildren are pooled too.
                for (int j = 1; j < children.Length; j++)
                {
                    ObjectPool.Instance.PoolObject(children[j].gameObject);
                }
            }

            // The sheet itself is pooled last, after its children have been handed back.
            ObjectPool.Instance.PoolObject(gameObject);
        }
    }
}
