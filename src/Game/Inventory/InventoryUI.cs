/*
 * Builds and runs the inventory window: it spawns five knight and twenty squire slot views,
 * redraws them from InventoryManager's data whenever that manager reports a change, and turns slot
 * clicks into inventory commands. Opening the window sets time scale to zero, pausing time-driven
 * play, and closing it sets the scale back to one. A left click quick-moves an item to the other
 * section; a right click activates a knight item.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Game.Inventory
{
    public class InventoryUI : MonoBehaviour
    {
        [Header("Panels")]
        [SerializeField] private GameObject _rootPanel;

        [Header("Slot Containers")]
        [SerializeField] private Transform _knightSlotsContainer;
        [SerializeField] private Transform _squireSlotsContainer;

        [Header("Prefab")]
        [SerializeField] private InventorySlotUI _slotPrefab;

        [Inject] private InventoryManager _inventoryManager;

        private readonly List<InventorySlotUI> _knightSlots = new List<InventorySlotUI>();
        private readonly List<InventorySlotUI> _squireSlots = new List<InventorySlotUI>();
        private bool _isOpen;

        private void Start()
        {
            // Slots must exist before RefreshAll runs, since it walks these lists by index into
            // the data arrays.
            SpawnSlots(_knightSlotsContainer, InventoryData.KnightSlots, true, _knightSlots);
            SpawnSlots(_squireSlotsContainer, InventoryData.SquireSlots, false, _squireSlots);
            
            _inventoryManager.OnInventoryChanged += RefreshAll;
            
            // Starting hidden also sets time scale to one, so the game runs until the window is
            // first opened.
            Hide();
            RefreshAll();
        }

        private void OnDestroy()
        {
            if (_inventoryManager != null)
                _inventoryManager.OnInventoryChanged -= RefreshAll;
        }

        private void SpawnSlots(Transform container, int count, bool isKnight, List<InventorySlotUI> list)
        {
            // With no prefab or container assigned nothing spawns, and RefreshAll then has no
            // slots to draw for that section.
            if (_slotPrefab == null || container == null) return;

            for (int i = 0; i < count; i++)
            {
                var slot = Instantiate(_slotPrefab, container);
                slot.Setup(i, isKnight, OnSlotClicked);
                list.Add(slot);
            }
        }

        private void OnSlotClicked(InventorySlotUI slot, UnityEngine.EventSystems.PointerEventData.InputButton button)
        {
            // Clicks on empty slots are ignored; right clicks on squire slots and any other button
            // do nothing.
            if (slot.Item == null) return; 

            if (button == UnityEngine.EventSystems.PointerEventData.InputButton.Left)
            {
                _inventoryManager.QuickMove(slot.IsKnightSlot, slot.SlotIndex);
            }
            else if (button == UnityEngine.EventSystems.PointerEventData.InputButton.Right)
            {
                if (slot.IsKnightSlot)
                {
                    _inventoryManager.ActivateKnightItem(slot.SlotIndex);
                }
            }
        }

        public void Toggle()
        {
            if (_isOpen) Hide();
            else Show();
        }

        public void Show()
        {
            _isOpen = true;
            if (_rootPanel != null) _rootPanel.SetActive(true);
            // Time scale zero halts scaled time while the window is open; Hide restores it to one.
            Time.timeScale = 0;
            RefreshAll();
        }

        public void Hide()
        {
            _isOpen = false;
            if (_rootPanel != null) _rootPanel.SetActive(false);
            Time.timeScale = 1;
        }
        
        public bool IsOpen => _isOpen;

        private void RefreshAll()
        {
            var data = _inventoryManager.Data;
            // Slot i shows array index i; the counts match the array lengths because SpawnSlots
            // used the same slot constants.
            for (int i = 0; i < _knightSlots.Count; i++)
            {
                _knightSlots[i].SetItem(data.KnightItems[i]);
            }
            for (int i = 0; i < _squireSlots.Count; i++)
            {
                _squireSlots[i].SetItem(data.SquireItems[i]);
            }
        }
    }
}
