/*
 * Holds the character prefabs and the selected character index, which is stored in PlayerPrefs;
 * the first instance survives scene loads and later copies destroy themselves.
 */
using UnityEngine;

namespace ValleLix
{
    public class CharacterManager : MonoBehaviour
    {
        public static CharacterManager Instance;

        public GameObject[] characters;

        public static readonly string CURRENT_CHARACTER_KEY = "SGLIB_CURRENT_CHARACTER";

        public int CurrentCharacterIndex
        {
            // Returns 1 when nothing has been saved; the setter writes to disk immediately.
            get { return PlayerPrefs.GetInt(CURRENT_CHARACTER_KEY, 1); }
            set
            {
                PlayerPrefs.SetInt(CURRENT_CHARACTER_KEY, value);
                PlayerPrefs.Save();
            }
        }

        private void Awake()
        {
            if (Instance)
                DestroyImmediate(gameObject);
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
