/*
 * Power-up that, on touching the player, turns on the player's magnet flag, marks itself fixed at
 * an offset of 0.7, 0.35 from the player and shows a SuctionArea effect. After Duration seconds,
 * or earlier if the player dies, it returns the effect and itself to the pool. A pickup while the
 * magnet is already on is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class MagnetPowerController : PowerUpController
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag.Equals("Player"))
            {
                if (!playerController.IsMagnet)
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.powerUp, false, true);
                    playerController.IsMagnet = isFixed = true;
                    IsFollow = false;
                    posItem = new Vector2(0.7f, 0.35f);

                    GameObject _object = ObjectPool.Instance.GetObjectForType("SuctionArea", true);
                    itemList.Add(_object);
                    _object.transform.position = new Vector3(playerController.transform.position.x,
                         playerController.transform.position.y + 0.5f, 0);
                    StartCoroutine(RunPowerUp());
                }
            }
        }
        /// <summary>
        /// Counts frame time rather than using one wait so that the player's death stops the magnet
        /// early. It then pools the effect, clears the flag, frees the PowerCount slot and pools
        /// itself last.
        /// </summary>
        private IEnumerator RunPowerUp()
        {
            float t = 0;
            while (t < Duration && !playerController.IsDie)
            {
                t += Time.deltaTime;
                yield return null;
            }

            for (int i = 0; i < itemList.Count; i++)
            {
                ObjectPool.Instance.PoolObject(itemList[i]);
            }

            playerController.IsMagnet = false;
            itemList.Clear();

            GameManager.Instance.PowerCount--;
            ObjectPool.Instance.PoolObject(gameObject);

        }
    }
}
