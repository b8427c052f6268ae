/*
 * Item definition asset holding a name, description, gold cost, icon and type, which the shop and
 * the inventory both reference.
 */
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "NewItemData", menuName = "Game/Item Data")]
    public class ItemData : ScriptableObject
    {
        public string ItemName;
        public string Description;
        public int Cost;
        public Sprite Icon;
        public ItemType Type; 
    }
}
