/*
 * Cycles three child stone bars vertically in a loop at this group's position. After enabling, it
 * waits 0.1 s and picks a direction: up when the group sits below y 0, down otherwise. It then
 * gives every bar that direction and speedVer and stacks them 4.5 units apart. Each frame, the bar
 * that passes the limit is moved to 4.5 units beyond the last bar. The group returns to the pool
 * once the player is more than 6 units past it on x.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ValleLix
{
    public class StoneBarGroupController : MonoBehaviour
    {
        PlayerController playerController;
        Transform[] barTrans;
        StoneBarController[] stoneBarController;
        /// <summary>
        /// pointer indexes the leading bar, the next to cross a limit; only indices 0 to 2 are
        /// used.
        /// </summary>
        int pointer;
        int tail;
        Vector3 dirVer;

        [SerializeField] float speedVer = 3f;
        const float topLimit = 7.5f;
        const float botLimit = -2f;
        const float rangeOut = 6f;
        const float distance = 4.5f;

        // Use this for initialization
        void Start()
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            barTrans = new Transform[transform.childCount];
            stoneBarController = new StoneBarController[transform.childCount];
            for (int i = 0; i < barTrans.Length; i++)
            {
                barTrans[i] = transform.GetChild(i).GetComponent<Transform>();
                stoneBarController[i] = barTrans[i].GetComponent<StoneBarController>();
            }
        }

        IEnumerator SetStoneBar(float seconds, Vector3 dir)
        {
            // The delay lets Start fill barTrans before it is used, since OnEnable runs before
            // Start on the first enable.
            yield return new WaitForSeconds(seconds);
            if (transform.position.y < 0f)
            {
                dirVer = Vector3.up;
                pointer = 2;
                tail = 0;
            }
            else
            {
                dirVer = Vector3.down;
                pointer = 0;
                tail = 2;
            }
            for (int i = 0; i < barTrans.Length; i++)
            {
                stoneBarController[i].DirVer = dirVer;
                stoneBarController[i].SpeedVer = speedVer;
            }
            barTrans[0].position = new Vector3(transform.position.x, transform.position.y + 0.5f, 0f);
            barTrans[1].position = new Vector3(transform.position.x, transform.position.y + 5f, 0f);
            barTrans[2].position = new Vector3(transform.position.x, transform.position.y + 9.5f, 0f);
        }

        private void OnEnable()
        {
            StartCoroutine(SetStoneBar(0.1f, dirVer));
        }

        // Update is called once per frame
        void Update()
        {
            if (playerController.transform.position.x - transform.position.x > rangeOut)
            {
                ObjectPool.Instance.PoolObject(transform.gameObject);
            }

            if (transform.position.y < 0f)
            {
                if (barTrans[pointer].position.y > topLimit)
                {
                    // Example moving up: a group at y -3 puts bars at -2.5, 2 and 6.5 with pointer
                    // 2; when bar 2 passes 7.5, tail wraps to 0 and bar 2 moves 4.5 below bar 0,
                    // then pointer becomes 1.
                    tail = pointer + 1;
                    if (tail > 2)
                    {
                        tail = 0;
                    }
                    barTrans[pointer].position = new Vector3(transform.position.x, barTrans[tail].position.y - distance, 0f);
                    pointer--;
                    if (pointer < 0)
                    {
                        pointer = 2;
                    }
                }
            }
            else
            {
                if (barTrans[pointer].position.y < botLimit)
                {
                    // Moving down, tail wraps to the highest bar, so the leader is placed 4.5
                    // above it and pointer moves on to the next-lowest bar.
                    tail = pointer - 1;
                    if (tail < 0)
                    {
                        tail = 2;
                    }
                    barTrans[pointer].position = new Vector3(transform.position.x, barTrans[tail].position.y + distance, 0f);
                    pointer++;
                    if (pointer > 2)
                    {
                        pointer = 0;
                    }
                }
            }
        }
    }

}
