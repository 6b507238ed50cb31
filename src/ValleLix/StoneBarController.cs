/*
 * Moves a bar each frame along DirVer at SpeedVer and shakes it briefly when the player enters its
 * trigger.
 */
using UnityEngine;
using System.Collections;

namespace ValleLix
{
    public class StoneBarController : MonoBehaviour
    {
        private Vector3 originalPos;

        private float shakeDuration = 0.15f;

        public Vector3 DirVer
        {
            get; set;
        }

        public float SpeedVer
        {
            get; set;
        }

        // Use this for initialization
        void Start()
        {
            SpeedVer = 3f;
        }

        // Update is called once per frame
        void Update()
        {
            transform.Translate(DirVer * SpeedVer * Time.deltaTime);
        }

        IEnumerator Shake()
        {
            // Each frame below sets the position from this captured point, so the Update movement
            // is overwritten during the 0.15-second shake and the bar ends where the shake began.
            originalPos = transform.position;
            float currentShakeDuration = shakeDuration;
            while (currentShakeDuration > 0)
            {
                // insideUnitSphere also offsets z, by up to 0.1 units like x and y.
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
            if(other.tag.Equals("Player"))
            {
                DoShake();
            }            
        }
    }

}
