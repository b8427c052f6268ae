using System.Collections.Generic;
using UnityEngine;

namespace Game.Data
{
    /// <summary>
    /// Lists the companions that can be picked.
    /// </summary>
    [CreateAssetMenu(fileName = "SquireDatabase", menuName = "Game/Squire Database")]
    public class SquireDatabase : ScriptableObject
    {
        public List<SquireData> Squires;
    }
}
