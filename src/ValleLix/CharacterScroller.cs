using System;
using UnityEngine;

namespace ValleLix
{
    public class CharacterScroller : MonoBehaviour
    {
        public static event Action ChangeCharacter;

        // Saves the chosen character (1-based) and tells the listeners
        public void SelectCharacter(int index)
        {
            CharacterManager.Instance.CurrentCharacterIndex = index;
            if (ChangeCharacter != null)
                ChangeCharacter();
        }
    }
}
