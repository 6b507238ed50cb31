/*
 * Spins the object about its z axis at 150 degrees per second.
 */
using UnityEngine;

namespace ValleLix
{
    public class GearController : MonoBehaviour
    {
        void Update()
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * 150);
        }
    }
}
