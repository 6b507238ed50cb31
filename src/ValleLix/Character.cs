using UnityEngine;

namespace ValleLix
{
    public class Character : MonoBehaviour
    {
        // Colour of the player's trail while this character is chosen
        public Color trailColor;
    }
}
