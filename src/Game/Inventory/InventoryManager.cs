/*
 * Owns the inventory data, applies changes to it and raises OnInventoryChanged after each one so
 * views can redraw. Items enter from the purchase list, move by swap or by quick transfer between
 * sections, and leave when a knight item is activated.
 */
using System;
using System.Collections.Generic;
using Game.Data;

namespace Game.Inventory
{
    public class InventoryManager
    {
        public InventoryData Data => _data;
        
        public event Action<ItemData, int> OnItemActivated;
        public event Action OnInventoryChanged;

        private readonly InventoryData _data = new InventoryData();

        /// <summary>
        /// Clears, then refills in purchase order; once TryAddItem reports all 25 slots full, the
        /// remaining items are skipped. With 27 purchases, the last two are not placed.
        /// </summary>
        public void LoadPurchasedItems(List<ItemData> items)
        {
            _data.Clear();
            foreach (var item in items)
            {
                if (!_data.TryAddItem(item))
                {
                    break;
                }
            }
            OnInventoryChanged?.Invoke();
        }

        public void MoveItem(bool fromKnight, int sourceIndex, bool toKnight, int targetIndex)
        {
            ItemData[] sourceArray = fromKnight ? _data.KnightItems : _data.SquireItems;
            ItemData[] targetArray = toKnight ? _data.KnightItems : _data.SquireItems;

            // Moving from an empty slot is ignored and raises no event; a non-empty source swaps
            // with whatever the target holds.
            if (sourceArray[sourceIndex] == null) return;

            _data.MoveItem(sourceArray, sourceIndex, targetArray, targetIndex);
            OnInventoryChanged?.Invoke();
        }

        /// <summary>
        /// Sends the item to the first empty slot of the other section; if that section is full,
        /// nothing changes and no event fires.
        /// </summary>
        public void QuickMove(bool fromKnight, int sourceIndex)
        {
            ItemData[] sourceArray = fromKnight ? _data.KnightItems : _data.SquireItems;
            ItemData[] targetArray = fromKnight ? _data.SquireItems : _data.KnightItems;

            if (sourceArray[sourceIndex] == null) return;

            for (int i = 0; i < targetArray.Length; i++)
            {
                if (targetArray[i] == null)
                {
                    targetArray[i] = sourceArray[sourceIndex];
                    sourceArray[sourceIndex] = null;
                    OnInventoryChanged?.Invoke();
                    return;
                }
            }
        }

        public void ActivateKnightItem(int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= InventoryData.KnightSlots) return;
            ItemData item = _data.KnightItems[slotIndex];
            if (item == null) return;

            // Listeners receive the item and its slot before the slot is cleared; out-of-range or
            // empty slots return early with no events.
            OnItemActivated?.Invoke(item, slotIndex);
            _data.KnightItems[slotIndex] = null;
            OnInventoryChanged?.Invoke();
        }
    }
}
