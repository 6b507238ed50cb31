/*
 * Keeps a circular trigger centred 0.5 units above the player and marks any Diamond that enters it
 * to follow.
 */
using UnityEngine;

namespace ValleLix
{
    public class SuctionAreaController : MonoBehaviour
    {
        PlayerController playerController;
        CircleCollider2D cirCollider;

        /// <summary>
        /// Awake fills cirCollider before OnEnable sets its radius.
        /// </summary>
        private void Awake()
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            cirCollider = transform.GetComponent<CircleCollider2D>();
        }

        private void OnEnable()
        {
            // Any game mode other than the default Mode value widens the pull radius from 2.5 to
            // 8.
            if(GameManager.gameMode != (int)default(Mode))
            {
                cirCollider.radius = 8f;
            }
            else
            {
                cirCollider.radius = 2.5f;
            }
        }

        private void OnTriggerEnter2D(Collider2D other) {
            if (other.tag.Equals("Diamond"))
            {
                // Assumes every Diamond-tagged collider carries a CollectUnitController.
                CollectUnitController cue = other.transform.GetComponent<CollectUnitController>();
                cue.IsFollow = true;
            }
        }

        // Update is called once per frame
        void Update()
        {
            transform.position = new Vector3(playerController.transform.position.x,playerController.transform.position.y + 0.5f, 0f);
        }
    }
}
