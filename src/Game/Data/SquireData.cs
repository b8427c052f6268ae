using UnityEngine;

namespace Game.Data
{
    /// <summary>
    /// Companion definition asset; its dexterity adds to the knight's.
    /// </summary>
    [CreateAssetMenu(fileName = "NewSquireData", menuName = "Game/Squire Data")]
    public class SquireData : ScriptableObject
    {
        public string SquireName;
        public int Strength;
        public int Dexterity;
        public int Wisdom;
    }
}
