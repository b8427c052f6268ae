/*
 * Holds the inventory as two fixed arrays, five knight slots and twenty squire slots, where null
 * marks an empty slot.
 */
using Game.Data;

namespace Game.Inventory
{
    public class InventoryData
    {
        public const int KnightSlots = 5;
        public const int SquireSlots = 20;

        public ItemData[] KnightItems { get; } = new ItemData[KnightSlots];
        public ItemData[] SquireItems { get; } = new ItemData[SquireSlots];

        /// <summary>
        /// Fills the first empty knight slot, otherwise the first empty squire slot; for example,
        /// with all five knight slots taken the item lands in SquireItems[0]. Returns false only
        /// when all 25 slots are full.
        /// </summary>
        public bool TryAddItem(ItemData item)
        {
            for (int i = 0; i < KnightItems.Length; i++)
            {
                if (KnightItems[i] == null)
                {
                    KnightItems[i] = item;
                    return true;
                }
            }
            for (int i = 0; i < SquireItems.Length; i++)
            {
                if (SquireItems[i] == null)
                {
                    SquireItems[i] = item;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps the two slots, so dropping onto an occupied slot exchanges the items; both arrays
        /// may be the same one.
        /// </summary>
        public void MoveItem(ItemData[] sourceArray, int sourceIndex, ItemData[] targetArray, int targetIndex)
        {
            var temp = targetArray[targetIndex];
            targetArray[targetIndex] = sourceArray[sourceIndex];
            sourceArray[sourceIndex] = temp;
        }

        public void Clear()
        {
            for (int i = 0; i < KnightItems.Length; i++) KnightItems[i] = null;
            for (int i = 0; i < SquireItems.Length; i++) SquireItems[i] = null;
        }
    }
}
