/*
 * One shop tile that counts how many units of its item the player has queued: each click adds one
 * and notifies the owner through a callback so totals can be recomputed. ShopUI reads Count and
 * TotalCost to build the cart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Game.Data;

namespace Game.Shop
{
    public class ShopSlotUI : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Image _iconImage;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private TextMeshProUGUI _costText;
        [SerializeField] private TextMeshProUGUI _countText;

        private ItemData _item;
        private int _count;
        private Action _onCountChanged;

        public ItemData Item => _item;
        public int Count => _count;
        /// <summary>
        /// Unit cost times count; for example, cost 15 with count 3 gives 45, and a slot with no
        /// item gives 0.
        /// </summary>
        public int TotalCost => _item != null ? _item.Cost * _count : 0;

        public void Setup(ItemData item, Action onCountChanged)
        {
            _item = item;
            _count = 0;
            _onCountChanged = onCountChanged;

            // Setup reads the item's fields directly, so it expects a non-null item.
            if (_iconImage != null && item.Icon != null)
                _iconImage.sprite = item.Icon;

            if (_nameText != null)
                _nameText.text = item.ItemName;

            if (_costText != null)
                _costText.text = $"{item.Cost}g";

            UpdateCountDisplay();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            _count++;
            UpdateCountDisplay();
            _onCountChanged?.Invoke();
        }

        /// <summary>
        /// Clears the count without invoking the callback; callers redraw the totals themselves
        /// afterwards.
        /// </summary>
        public void ResetCount()
        {
            _count = 0;
            UpdateCountDisplay();
        }

        private void UpdateCountDisplay()
        {
            if (_countText == null) return;

            // The count label is hidden at zero and shows text such as x2 otherwise.
            if (_count > 0)
            {
                _countText.gameObject.SetActive(true);
                _countText.text = $"x{_count}";
            }
            else
            {
                _countText.gameObject.SetActive(false);
            }
        }
    }
}
