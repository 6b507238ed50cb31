/*
 * Places the sun near border[2], then keeps its offset from the main camera fixed while spinning
 * it 10 degrees per second about z.
 */
using ValleLix;
using UnityEngine;

namespace ValleLix
{
    public class SunController : MonoBehaviour
    {
        Vector3 pos;

        // Use this for initialization
        void Start()
        {
            transform.position = new Vector3(BoundaryController.Instance.border[2].x + 1f, BoundaryController.Instance.border[2].y - 1f, 0f);
            pos = Camera.main.transform.position - transform.position;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            transform.Rotate(Vector3.forward * 10 * Time.deltaTime);
            // Running in LateUpdate picks up camera moves made during Update.
            transform.position = Camera.main.transform.position - pos;
        }
    }
}
