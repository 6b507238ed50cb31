/*
 * Moves the two halves of a vertical line apart. Awake finds the children whose names contain "Up"
 * and "Down" and stores their start heights. Update moves them apart while CanMoveAway is true,
 * which Circle sets in Hide and GameOver. SetInitial stops the movement and puts both halves back.
 */
using UnityEngine;

namespace HopIn
{
    public class LineVertical : MonoBehaviour
    {
        //PRIVARE FIELDS
        Transform lineVerticalUp, lineVerticalDown;
        float lineDownPosY;
        float lineUpPosY;

        //PUBLIC FIELDS
        public float velocity = 9.0f;
        public bool CanMoveAway { get; set; }
        void Awake()
        {

            foreach (Transform child in transform)
            {

                // "Up" is checked first, so a child whose name contains both words is taken as the
                // upper half.
                if (child.name.Contains("Up"))
                    lineVerticalUp = child.transform;

                else if (child.name.Contains("Down"))
                    lineVerticalDown = child.transform;
            }

            lineDownPosY = lineVerticalDown.localPosition.y;
            lineUpPosY = lineVerticalUp.localPosition.y;

        }

        void Update()
        {

            if (CanMoveAway)
            {
                // Translate moves in local space by default; at velocity 9 and 60 fps, each half
                // moves about 0.15 units per frame.
                lineVerticalDown.Translate(Vector3.down * Time.deltaTime * velocity);
                lineVerticalUp.Translate(Vector3.up * Time.deltaTime * velocity);
            }

        }

        /// <summary>
        /// Stops the movement and puts both halves back at x 0 and their stored start heights.
        /// </summary>
        public void SetInitial(float xPos)
        {
            CanMoveAway = false;
            lineVerticalDown.localPosition = new Vector3(0, lineDownPosY, lineVerticalDown.localPosition.z);
            lineVerticalUp.localPosition = new Vector3(0, lineUpPosY, lineVerticalDown.localPosition.z);
        }
    }

}
