/*
 * Asset listing the items the shop offers; ShopUI spawns one slot per entry, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "ShopInventory", menuName = "Game/Shop Inventory")]
    public class ShopInventory : ScriptableObject
    {
        public List<ItemData> AvailableItems;
    }
}
