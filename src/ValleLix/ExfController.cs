/*
 * Keeps an effect object pinned half a unit above the player by copying the player's x and y every
 * frame, with z fixed at 0.
 */
using UnityEngine;

namespace ValleLix
{
    public class ExfController : MonoBehaviour
    {
        private Transform playerTrans;
        void Start()
        {
            playerTrans = GameObject.FindWithTag("Player").GetComponent<Transform>();
        }

        // Update is called once per frame
        void Update()
        {
            transform.position = new Vector3(playerTrans.position.x, playerTrans.position.y + 0.5f, 0);
        }
    }
}
