/*
 * Drives a pooled enemy that drops in from above, then bounces between y = 0 and y = 4.5 while
 * creeping left toward the screen edge. Update calls BounceFall every frame. BounceFall flips the
 * shared direction (index) and speed multiplier (force) at the floor and ceiling, and starts the
 * squash or stretch coroutine. The isJump flag lets only one of those two coroutines drive the
 * scale at a time. Each player contact costs one health point, tints the sprite, pushes the enemy
 * back right and may drop a pickup. At zero health it scatters diamonds and goes back to the
 * object pool, and the next OnEnable resets it.
 */
using System.Collections;
using UnityEngine;

namespace ValleLix
{
    public class BossController : MonoBehaviour
    {
        [SerializeField]
        private float speedHor = 5, speedVer = 4.5f;

        [SerializeField]
        private float distanceBack = 0.5f;

        /// <summary>
        /// Set from the chosen level in OnEnable and counted down by one per player hit.
        /// </summary>
        private int healPoint;
        [SerializeField]
        private BossLevel[] bossLevel;

        private PlayerController playerController;
        private SpriteRenderer spriteRenderUnit;

        private Vector3 originalPos;
        private float shakeDuration = 0.075f;

        /// <summary>
        /// Multiplier on speedVer: reset to 3 at the floor and 1 at the ceiling, then changed by 3
        /// per second in BounceFall.
        /// </summary>
        private float force;
        /// <summary>
        /// Vertical direction: 1 while rising, -1 while falling.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Right-hand target for the push-back, set on each hit.
        /// </summary>
        private float posX;
        private float step;
        private bool isBack;

        private bool isMove;
        private bool isDie;
        private bool isJump;

        // Range Left
        private float leftLimit;

        private const float scaleYLimit = 1.3f;
        private const float scaleXLimit = 1f;
        private const float elasticity = 0.65f;
        private const float forceLimit = 0.6f;
        private int point;

        private void Awake()
        {
            // Requires an object tagged Player carrying a PlayerController.
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            spriteRenderUnit = transform.GetComponent<SpriteRenderer>();
        }

        void OnEnable()
        {
            leftLimit = BoundaryController.Instance.border[0].x + 0.25f;
            isDie = isMove = isBack = false;
            isJump = true;
            // Each activation picks a random level, so a reused pool object can come back with a
            // different sprite and health.
            point = Random.Range(0, bossLevel.Length);
            healPoint = bossLevel[point].healPoint;
            spriteRenderUnit.sprite = bossLevel[point].sprite;
            // Tint step per remaining health point: with 4 health it is 0.2, giving a tint factor
            // of 0.6 after the first hit and 0.2 after the third.
            step = 0.8f / healPoint;
            StartCoroutine(FallDown());
            spriteRenderUnit.color = Color.white;
        }

        private void Update()
        {
            // Bouncing runs even before FallDown finishes and after the player dies; only
            // horizontal motion waits on isMove.
            BounceFall();
            if (isMove && !playerController.IsDie)
            {
                if (!isBack)
                    MoveHor();
                else
                    MoveBack();
            }
        }

        ///// Tạo hiệu ứng nảy lên xuống
        /// + LIMIT ĐỈNH - ĐÁY
        private void BounceFall()
        {
            //ĐÁY
            if (transform.position.y <= 0f)
            {
                // This repeats every frame the enemy is at or below 0, but JumpAnimation starts
                // only once because it sets isJump.
                index = 1;
                force = 3;

                if (!isJump)
                {
                    StartCoroutine(JumpAnimation());
                }
            }

            // ĐỈNH
            if (transform.position.y >= 4.5f)
            {
                index = -1;
                force = 1;

                if (isJump)
                {
                    StartCoroutine(FallAnimation());
                }
            }

            transform.Translate(Vector3.up * index * Time.deltaTime * speedVer * force);

            // Rising, force drops 3 per second but stops before going under 0.6; falling, it grows
            // with no cap. With speedVer 4.5, a rise starts at 13.5 units per second and slows
            // toward 2.7, while a fall starts at 4.5 and speeds up.
            if (force + Time.deltaTime * 3 * -index > forceLimit)
            {
                force += Time.deltaTime * 3 * -index;
            }
        }

        /// Khi rơi xuống thì hai bên teo lại và giãn lên xuống
        private IEnumerator FallAnimation()
        {
            isJump = false;

            // Stops at y scale 1.3, or at once when JumpAnimation sets isJump back to true.
            while (transform.localScale.y < scaleYLimit && !isJump)
            {
                // The change is 0.65 per second, so the squash takes the same time at any frame
                // rate.
                float variant = elasticity * Time.deltaTime;
                transform.localScale = new Vector3(transform.localScale.x - variant, transform.localScale.y + variant, 1f);
                yield return null;
            }
        }

        ///// Khi nảy lên thì giãn hai bên teo lên xuống
        private IEnumerator JumpAnimation()
        {
            isJump = true;

            // Widens until x scale reaches 1, or stops when FallAnimation clears isJump.
            while (transform.localScale.x < scaleXLimit && isJump)
            {
                float variant = elasticity * Time.deltaTime;
                transform.localScale = new Vector3(transform.localScale.x + variant, transform.localScale.y - variant, 1f);
                yield return null;
            }
        }

        /// Di chuyển sang trái
        private void MoveHor()
        {
            if (transform.position.x > leftLimit)
            {
                // With speedHor 5 this moves 0.5 units per second, and it stops once x reaches
                // leftLimit.
                transform.Translate(Vector2.left * Time.deltaTime * speedHor / 10);
            }
        }

        private IEnumerator Shake()
        {
            // Jitters within a 0.075 radius of the spot taken at the start, then puts the enemy
            // back there.
            originalPos = transform.position;
            float currentShakeDuration = shakeDuration;
            while (currentShakeDuration > 0)
            {
                transform.position = originalPos + Random.insideUnitSphere * 0.075f;
                currentShakeDuration -= Time.deltaTime;
                yield return null;
            }
            transform.position = originalPos;
        }
        /// Di chuyển lùi về bên phải
        private void MoveBack()
        {
            // Moves right at 2 units per second until it reaches posX or comes within 0.9 of the
            // right screen edge, whichever comes first.
            if (transform.position.x < posX)
            {
                if (transform.position.x < BoundaryController.Instance.border[2].x - 0.9f)
                {
                    transform.position += Vector3.right * Time.deltaTime * 2;
                    return;
                }
            }
            // Push-back is over; if the enemy was rising, it is turned straight into a fall.
            isBack = false;
            if (isJump)
            {
                index = -1;
                force = 1;
                StartCoroutine(FallAnimation());
            }
        }

        private IEnumerator DropCollect()
        {
            yield return new WaitForSeconds(0.1f);
            // Two independent rolls: a diamond when the first is under coinFrequency, otherwise a
            // power-up when the second is within powerUpFrequency and the power-up count is below
            // powerMax.
            float probability = Random.value;
            if (probability < GameManager.Instance.coinFrequency)
            {
                GameObject light = ObjectPool.Instance.GetObjectForType("Diamond", true);
                light.transform.position = transform.position;
            }

            else if (Random.value <= GameManager.Instance.powerUpFrequency && GameManager.Instance.PowerCount < GameManager.Instance.powerMax)
            {
                GameManager.Instance.PowerCount++;
                // The integer Random.Range excludes its upper bound, so this picks an entry from
                // index 4 to 8.
                GameObject power = ObjectPool.Instance.GetObjectForType(GameManager.Instance.NameObjectArray[Random.Range(4, 9)], true);
                power.transform.position = transform.position;
            }
        }

        IEnumerator Die(float seconds = 0)
        {
            yield return new WaitForSeconds(0.1f);
            // One roll for the whole drop, from minCoinDrop to maxCoinDrop diamonds.
            int coinDrop = Random.Range(GameManager.Instance.minCoinDrop, GameManager.Instance.maxCoinDrop + 1);
            for (int i = 0; i < coinDrop; i++)
            {
                GameObject light = ObjectPool.Instance.GetObjectForType("Diamond", true);
                // Each diamond lands at a random offset within one unit of the enemy.
                light.transform.position = transform.position + Random.insideUnitSphere;
            }
            // Returning to the pool disables the object; the next OnEnable resets health, sprite
            // and flags.
            ObjectPool.Instance.PoolObject(gameObject);
        }

        /// Khi quái vừa xuất hiện, nó sẽ di chuyển từ ngoài ảnh xuống
        /// y = 0.5
        IEnumerator FallDown()
        {
            // Descends at 10 units per second until at or below y = 0.5, then lets Update start
            // horizontal movement.
            yield return new WaitForSeconds(0.2f);
            while (transform.position.y > 0.5f)
            {
                transform.Translate(Vector3.down * Time.deltaTime * 10);
                yield return null;
            }
            isMove = true;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // isDie keeps contacts during the 0.1 second death delay from counting again.
            if (other.tag.Equals("Player") && !playerController.IsDie && !isDie)
            {
                // Every hit, the killing one included, scores 2.
                ScoreManager.Instance.AddScore(2);

                healPoint--;
                if (healPoint <= 0)
                {
                    isDie = true;
                    // Removed from the player's targets and the boss count at once, before the
                    // delayed Die coroutine runs.
                    playerController.TargetList.Remove(transform);
                    GameManager.Instance.BossCount--;
                    SoundManager.Instance.PlaySound(SoundManager.Instance.hit);
                    StartCoroutine(Die());
                    return;
                }
                float factor = step * healPoint;
                spriteRenderUnit.color = new Color(0.8f, factor, factor, 1);

                isBack = true;

                // Measured from where the hit happened, so repeated hits push further right.
                posX = transform.position.x + distanceBack;

                StartCoroutine(DropCollect());
                StartCoroutine(Shake());
            }
        }
    }
}
