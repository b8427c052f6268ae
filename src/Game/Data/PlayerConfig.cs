/*
 * Asset holding the starting gold and the knight's three base stats, bound into a container from
 * the Inspector reference in ProjectInstaller.
 */
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "PlayerConfig", menuName = "Game/Player Config")]
    public class PlayerConfig : ScriptableObject
    {
        [Header("Стартовые параметры")]
        public int StartingGold = 100;
        
        [Header("Характеристики рыцаря")]
        public int Strength = 3;
        public int Dexterity = 3;
        public int Wisdom = 3;
    }
}
