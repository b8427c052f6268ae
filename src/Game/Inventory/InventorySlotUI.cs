/*
 * View for one inventory slot: remembers its section and index, draws the item's icon or an empty
 * look, and forwards pointer clicks with the pressed button to a callback supplied by its owner.
 * InventoryUI calls Setup once when spawning the slot and SetItem on each refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Game.Data;

namespace Game.Inventory
{
    public class InventorySlotUI : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Image _iconImage;
        [SerializeField] private Image _emptyBackground;
        [SerializeField] private TextMeshProUGUI _hotkeyText;

        private ItemData _item;
        private int _slotIndex;
        private bool _isKnightSlot;
        private Action<InventorySlotUI, PointerEventData.InputButton> _onClick;

        public ItemData Item => _item;
        public int SlotIndex => _slotIndex;
        public bool IsKnightSlot => _isKnightSlot;

        public void Setup(int index, bool isKnight, Action<InventorySlotUI, PointerEventData.InputButton> onClick)
        {
            _slotIndex = index;
            _isKnightSlot = isKnight;
            _onClick = onClick;

            if (_hotkeyText != null)
            {
                if (isKnight)
                {
                    _hotkeyText.gameObject.SetActive(true);
                    // The hotkey label is one-based, so knight slot 0 shows 1, matching the Slot1
                    // input that activates index 0.
                    _hotkeyText.text = (index + 1).ToString();
                }
                else
                {
                    _hotkeyText.gameObject.SetActive(false);
                }
            }

            // Every slot starts empty until the owner's first refresh assigns its item.
            SetItem(null);
        }

        public void SetItem(ItemData item)
        {
            _item = item;
            if (_iconImage != null)
            {
                // An item without an icon shows no image but still gets the occupied background
                // below.
                if (item != null && item.Icon != null)
                {
                    _iconImage.sprite = item.Icon;
                    _iconImage.enabled = true;
                }
                else
                {
                    _iconImage.enabled = false;
                }
            }

            if (_emptyBackground != null)
            {
                // Occupied slots get a faint white tint and empty ones a darker translucent black.
                _emptyBackground.color = (item != null) ? new Color(1, 1, 1, 0.1f) : new Color(0, 0, 0, 0.3f);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _onClick?.Invoke(this, eventData.button);
        }
    }
}
