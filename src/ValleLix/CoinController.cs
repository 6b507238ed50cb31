/*
 * Animates a coin and sends it off screen when collected. GoUp raises the stop flag, which ends
 * any running Bounce loop at its next check, and starts Up. Up lifts the coin 10 units, then
 * deactivates it, re-enables its collider and parks it at the origin under CoinManager.
 */
using System.Collections;
using UnityEngine;
using DranoVel;

namespace ValleLix
{
    public class CoinController : CollectUnitController
    {
        private bool stop = false;

        public void GoUp()
        {
            stop = true;
            StartCoroutine(Up());
        }

        IEnumerator Rotate()
        {
            while (true)
            {
                // Turns 2 degrees per frame, so the spin speed follows the frame rate.
                transform.Rotate(Vector3.up * 2);
                yield return null;
            }
        }

        IEnumerator Bounce()
        {
            while (true)
            {
                float bounceTime = 1f;
                // Start height is re-read each cycle, so any drift carries into the next bounce.
                float startY = transform.position.y;
                float endY = startY + .5f;
                float t = 0.0f;
                while (t < bounceTime / 2)
                {
                    if (stop)
                        yield break;
                    t += Time.deltaTime;
                    // Fraction can pass 1 on the last frame; Mathf.Lerp clamps it, so the top is
                    // exactly startY + 0.5.
                    float fraction = t / (bounceTime / 2);
                    float newY = Mathf.Lerp(startY, endY, fraction);
                    Vector3 newPos = transform.position;
                    newPos.y = newY;
                    transform.position = newPos;
                    yield return null;
                }

                float r = 0.0f;
                while (r < bounceTime / 2)
                {
                    if (stop)
                        yield break;
                    r += Time.deltaTime;
                    float fraction = r / (bounceTime / 2);
                    float newY = Mathf.Lerp(endY, startY, fraction);
                    Vector3 newPos = transform.position;
                    newPos.y = newY;
                    transform.position = newPos;
                    yield return null;
                }
            }
        }

        IEnumerator Up()
        {
            // Only half of time is used, so the 10 unit rise takes 0.5 seconds.
            float time = 1f;
            float startY = transform.position.y;
            float endY = startY + 10f;
            float t = 0.0f;
            while (t < time / 2)
            {
                t += Time.deltaTime;
                float fraction = t / (time / 2);
                float newY = Mathf.Lerp(startY, endY, fraction);
                Vector3 newPos = transform.position;
                newPos.y = newY;
                transform.position = newPos;
                yield return null;
            }
            // The collider is turned back on while the coin is inactive, so it can be collected
            // again on reuse.
            gameObject.SetActive(false);
            GetComponent<MeshCollider>().enabled = true;
            transform.position = Vector3.zero;
            transform.parent = CoinManager.Instance.transform;
        }
    }
}
