/*
 * Moves a floating stone up and down between heights 0.5 and 5, shakes it briefly on each player
 * contact, and returns it to the pool once the player is more than 6 units past it. OnEnable picks
 * a random starting direction each time the stone is reused. Update moves the stone, flips its
 * direction at the bounds and then checks the distance to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class FloatStoneController : MonoBehaviour
    {
        private PlayerController playerController;
        private Vector3 dirVer;
        private Vector3 originalPos;

        private void Start()
        {
            playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
        }
        private void OnEnable()
        {
            // The int overload of Random.Range excludes its upper bound, so this gives 0 or 1, an
            // even chance of starting up or down.
            int _randomDirVer = Random.Range(0, 2);
            if (_randomDirVer == 0)
            {
                dirVer = Vector3.up;
                isUp = true;
            }
            else
            {
                dirVer = Vector3.down;
                isUp = false;
            }
        }

        private const float maxY = 5;
        private const float minY = 0.5f;
        private const float rangeOut = 6.0f;
        [SerializeField]
        private float speedVer = 3;
        private bool isUp;
        private float shakeDuration = 0.15f;

        void Update()
        {
            transform.Translate(dirVer * Time.deltaTime * speedVer);
            // The isUp checks make each bound flip the direction only once, so a stone that has
            // moved slightly past a bound is not flipped back again on every frame.
            if (transform.position.y >= maxY && isUp)
            {
                dirVer = Vector3.down;
                isUp = false;
            }

            if (transform.position.y < minY && !isUp)
            {
                dirVer = Vector3.up;
                isUp = true;
            }
            if (playerController.transform.position.x - transform.position.x > rangeOut)
            {
                ObjectPool.Instance.PoolObject(transform.gameObject);
            }
        }

        /// <summary>
        /// Jitters the stone by up to 0.1 units around its current position for 0.15 seconds of
        /// frame time, then puts it back exactly where it started.
        /// </summary>
        private IEnumerator Shake()
        {
            originalPos = transform.position;
            float currentShakeDuration = shakeDuration;
            while (currentShakeDuration > 0)
            {
                transform.position = originalPos + Random.insideUnitSphere * 0.1f;
                currentShakeDuration -= Time.deltaTime;

                yield return null;
            }
            transform.position = originalPos;
        }

        public void DoShake()
        {
            StartCoroutine(Shake());
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag.Equals("Player"))
            {
                DoShake();
            }
        }
    }
}
