/*
 * Slows the whole game when the player touches this pickup: it spawns a pooled effect above the
 * player and sets Time.timeScale to slowIndex. A coroutine later restores normal speed, returns
 * the effect and the pickup to the pool and decrements the power count.
 */
using System.Collections;
using UnityEngine;

namespace ValleLix
{
    public class SlowPowerController : PowerUpController
    {
        [SerializeField][Range(0.1f, 1f)]
        float slowIndex = 0.5f;

        private void OnTriggerEnter2D(Collider2D other)
        {
            // A scale below 1 means a slow is already active, so this pickup is ignored.
            if (other.tag.Equals("Player") && Time.timeScale >= 1.0f)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.powerUp, false);
                IsFollow = false;
                isFixed = true;
                GameObject slowEfx = ObjectPool.Instance.GetObjectForType("SlowEfx",true);
                itemList.Add(slowEfx);
                slowEfx.transform.position = new Vector3(playerController.transform.position.x, playerController.transform.position.y + 0.5f, 0f);

                Time.timeScale = slowIndex;
                StartCoroutine(RunPowerUp());
            }
        }

        IEnumerator RunPowerUp()
        {
            float t = 0f;
            // Time.deltaTime is scaled, so with slowIndex 0.5 and Duration 5 this lasts about 10
            // real seconds; it ends early if the player dies.
            while (t < Duration && !playerController.IsDie)
            {
                t += Time.deltaTime;
                yield return null;
            }

            Time.timeScale = 1.0f;
            
            for(int i = 0; i < itemList.Count; i++)
            {
                ObjectPool.Instance.PoolObject(itemList[i]);
            }
            itemList.Clear();
            GameManager.Instance.PowerCount--;
            ObjectPool.Instance.PoolObject(gameObject);            
            
        }
    }
}
