/*
 * Power-up that, on touching the player, turns on the player's glasses flag, marks itself fixed at
 * an offset half a unit above the player and shows a GlassesLine effect. After Duration seconds,
 * or earlier if the player dies, it returns the effect and itself to the pool. A pickup while
 * glasses are already on is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class GlassesPower : PowerUpController
    {
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag.Equals("Player"))
            {
                if (!playerController.IsGlasses)
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.powerUp, false, true);
                    playerController.IsGlasses = isFixed = true;
                    IsFollow = false;
                    posItem = new Vector2(0, 0.5f);

                    GameObject _object = ObjectPool.Instance.GetObjectForType("GlassesLine", true);
                    itemList.Add(_object);
                    _object.transform.position = new Vector3(playerController.transform.position.x,
                         playerController.transform.position.y + 0.5f, 0);

                    StartCoroutine(RunPowerUp());
                }
            }
        }

        /// <summary>
        /// Counts frame time instead of using a single wait so that the player's death ends the
        /// effect early. Cleanup pools the effects, clears the flag, frees the PowerCount slot and
        /// pools the item last.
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
            itemList.Clear();
            playerController.IsGlasses = false;

            GameManager.Instance.PowerCount--;
            ObjectPool.Instance.PoolObject(gameObject);
        }

    }
}
