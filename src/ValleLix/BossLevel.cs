using System;
using UnityEngine;

namespace ValleLix
{
    /// <summary>
    /// One boss variant: its hit points and its sprite.
    /// </summary>
    [Serializable]
    public class BossLevel
    {
        public int healPoint;
        public Sprite sprite;
    }
}
