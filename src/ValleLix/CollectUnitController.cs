/*
 * Drives a collectible item that first drops, then homes in on the player, can instead stick to
 * the player at a fixed offset, and returns itself to the object pool once it is left behind.
 * OnEnable resets the state each time the item is reused from the pool and, outside Endless mode,
 * starts the drop. Update then applies whichever movement the isFixed and IsFollow flags select,
 * and afterwards checks the distance to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class CollectUnitController : MonoBehaviour
    {
        protected PlayerController playerController;
        protected bool isFixed;
        /// <summary>
        /// Offset from the player's position that Update keeps while isFixed is set.
        /// </summary>
        protected Vector2 posItem;

        private void OnEnable()
        {
            isFixed = false;
            IsFollow = false;
            speedFollow = 5;

            // In Endless mode no drop runs, so the item stays where it was spawned until IsFollow
            // is set by other code.
            if (GameManager.gameMode != (int)Mode.Endless)
            {
                StartCoroutine(FallDown());
            }
        }

        public bool IsFollow { get; set; }
        /// <summary>
        /// How many world units the player may move past the item before the item is pooled.
        /// </summary>
        private const float rangeOut = 6.0f;
        protected int speedFollow = 5;

        private void Awake()
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            isFixed = IsFollow = false;
        }

        private void Update()
        {
            if (isFixed)
            {
                transform.position = new Vector3(playerController.transform.position.x + posItem.x, playerController.transform.position.y + posItem.y, 0);
            }
            else
            {
                if (IsFollow)
                {
                    transform.position = Vector3.MoveTowards(transform.position, playerController.transform.position, speedFollow * Time.deltaTime);
                }
            }


            // Example: with the player at x 20 and the item at x 13.5 the difference is 6.5, which
            // is above 6, so the item is pooled.
            if (playerController.transform.position.x - transform.position.x > rangeOut)
            {
                // Lowering PowerCount frees a slot under GameManager's powerMax cap, so another
                // power-up can spawn.
                if (transform.tag.Equals("PowerUp"))
                {
                    GameManager.Instance.PowerCount--;
                }
                ObjectPool.Instance.PoolObject(transform.gameObject);
            }

        }

        private IEnumerator FallDown()
        {
            // After a 0.2 second pause the item falls at 7.5 units per second. It stops at y 0 or
            // as soon as following starts, and in both cases it then follows the player.
            yield return new WaitForSeconds(0.2f);
            while (transform.position.y > 0 && !IsFollow)
            {
                transform.Translate(Vector3.down * Time.deltaTime * 7.5f);
                yield return null;
            }
            IsFollow = true;
        }
    }
}
