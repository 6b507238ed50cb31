/*
 * Grants the player a super state with a set number of dash steps on touch and spawns a pooled
 * effect. Once the steps run out or the player dies, it returns the effect and this pickup to the
 * pool and decrements the power count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ValleLix
{
    public class SuperPowerController : PowerUpController
    {
        [SerializeField] int StepDash = 8;
        
        private void OnTriggerEnter2D(Collider2D other)
        {
            // Ignored while the player is already super, so pickups do not stack.
            if (other.tag.Equals("Player") && !playerController.IsSuper)
            {
                SoundManager.Instance.PlaySound(SoundManager.Instance.powerUp, false);
                playerController.IsSuper = isFixed = true;
                playerController.StepDash = StepDash;
                GameObject superEfx = ObjectPool.Instance.GetObjectForType("SuperEfx", true);
                itemList.Add(superEfx);
                superEfx.transform.position = new Vector3(playerController.transform.position.x, playerController.transform.position.y + 0.5f, 0f);
                StartCoroutine(RunPowerUp());
            }
        }

        IEnumerator RunPowerUp()
        {
            // Polls once per frame; this code never lowers StepDash itself.
            while (playerController.StepDash > 0 && !playerController.IsDie)
            {
                yield return null;
            }
            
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
