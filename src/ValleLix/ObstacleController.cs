/*
 * Static obstacle that returns itself to the pool once the player is more than 6 units past it,
 * and shakes briefly on the first player contact after each activation. numberShake is reset in
 * OnEnable so that a reused obstacle can shake again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleLix
{
    public class ObstacleController : MonoBehaviour
    {
        private PlayerController playerController;
        private Vector3 originalPos;
        private const float rangeOut = 6.0f;
        private int numberShake;
        private float shakeDuration = 0.15f;
        private void Start()
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        }

        private void OnEnable()
        {
            numberShake = 0;
        }

        void Update()
        {
            if (playerController.transform.position.x - transform.position.x > rangeOut)
            {
                ObjectPool.Instance.PoolObject(transform.gameObject);
            }
        }

        /// <summary>
        /// Jitters the obstacle by up to 0.1 units around where it started for 0.15 seconds of
        /// frame time, then restores its exact starting position.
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
                // Any later contact during the same activation leaves the obstacle still.
                if (numberShake < 1)
                {
                    DoShake();
                    numberShake++;
                }
            }
        }
    }
}
