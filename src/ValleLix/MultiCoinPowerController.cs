/*
 * Power-up that sets the player's coin multiplier to MultiCoin, 2 by default, and shows a
 * CoinPowerEfx effect for Duration seconds or until the player dies. When it ends it sets the
 * multiplier back to 1, pools the effect, frees its PowerCount slot and pools itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class MultiCoinPowerController : PowerUpController
    {
        [SerializeField]
        [Header("Multiply your coin will be collected")]
        private int MultiCoin = 2;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag.Equals("Player"))
            {
                // Only a multiplier higher than the active one is taken, so a second pickup of the
                // same strength does nothing.
                if (playerController.MultiCoin < MultiCoin)
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.powerUp, false, true);
                    isFixed = true;
                    playerController.MultiCoin = MultiCoin;

                    GameObject _object = ObjectPool.Instance.GetObjectForType("CoinPowerEfx", true);
                    itemList.Add(_object);
                    _object.transform.position = new Vector3(playerController.transform.position.x,
                         playerController.transform.position.y + 0.5f, 0);
                    StartCoroutine(RunPowerUp());
                }
            }
        }

        private IEnumerator RunPowerUp()
        {
            float t = 0;
            while (t < Duration && !playerController.IsDie)
            {
                t += Time.deltaTime;
                yield return null;
            }

            // Resets the multiplier to 1, not to whatever value it had before the pickup.
            playerController.MultiCoin = 1;
            for (int i = 0; i < itemList.Count; i++)
            {
                ObjectPool.Instance.PoolObject(itemList[i]);
            }

            itemList.Clear();
            GameManager.Instance.PowerCount--;
            ObjectPool.Instance.PoolObject(gameObject);
        }
    }
}
