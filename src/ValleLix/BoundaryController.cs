/*
 * Publishes the world-space corners of the main camera's view for other scripts; a newer instance
 * replaces any earlier one and destroys its object.
 */
using UnityEngine;

namespace ValleLix
{
    public class BoundaryController : MonoBehaviour
    {
        public static BoundaryController Instance { get; private set; }
        public Vector2[] border;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
            {
                DestroyImmediate(Instance.gameObject);
                Instance = this;
            }
            // Corner order: bottom-left, top-left, top-right, bottom-right.
            border = new Vector2[4];
            border[0] = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
            border[1] = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height));
            border[2] = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
            border[3] = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0));
        }
    }
}
