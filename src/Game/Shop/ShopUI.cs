/*
 * Shop screen: spawns one ShopSlotUI per available item, keeps a live total of queued units, and
 * sends the cart to ShopManager on Buy. Reset clears all counts and Embark asks ShopManager to
 * finish the phase. Each count change, reset or purchase redraws the gold line, the total and the
 * Buy button's state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;
using Game.Data;

namespace Game.Shop
{
    public class ShopUI : MonoBehaviour
    {
        [Header("Item Slots")]
        [SerializeField] private Transform _itemsContainer;
        [SerializeField] private ShopSlotUI _slotPrefab;

        [Header("Info")]
        [SerializeField] private TextMeshProUGUI _goldText;
        [SerializeField] private TextMeshProUGUI _totalCostText;

        [Header("Buttons")]
        [SerializeField] private Button _buyButton;
        [SerializeField] private Button _resetButton;
        [SerializeField] private Button _embarkButton;

        [Inject] private ShopManager _shopManager;

        private readonly List<ShopSlotUI> _slots = new List<ShopSlotUI>();

        private void Start()
        {
            if (_buyButton != null) _buyButton.onClick.AddListener(OnBuyClicked);
            if (_resetButton != null) _resetButton.onClick.AddListener(OnResetClicked);
            if (_embarkButton != null) _embarkButton.onClick.AddListener(OnEmbarkClicked);

            // Slots are spawned before the first display update, so the initial total is computed
            // from their zero counts.
            PopulateItems();
            UpdateDisplays();
        }

        private void PopulateItems()
        {
            if (_shopManager.Inventory == null) return;

            foreach (var item in _shopManager.Inventory.AvailableItems)
            {
                // A missing prefab or container skips every item, leaving the shop with no slots.
                if (_slotPrefab == null || _itemsContainer == null) continue;

                var slot = Instantiate(_slotPrefab, _itemsContainer);
                slot.Setup(item, OnCartChanged);
                _slots.Add(slot);
            }
        }

        private void OnCartChanged() => UpdateDisplays();

        private void OnBuyClicked()
        {
            int total = GetTotalCost();
            // An empty cart does nothing; the gold check happens inside TryBuyCart, and the counts
            // are kept if it fails.
            if (total <= 0) return;

            var cart = BuildCart();
            if (_shopManager.TryBuyCart(cart, total))
            {
                // Counts return to zero after a successful purchase, so the total drops to zero
                // and a second click does not repeat the purchase.
                ResetAllSlots();
                UpdateDisplays();
            }
        }

        private void OnResetClicked()
        {
            ResetAllSlots();
            UpdateDisplays();
        }

        private void OnEmbarkClicked()
        {
            _shopManager.Complete();
        }

        private List<(ItemData, int)> BuildCart()
        {
            var cart = new List<(ItemData, int)>();
            foreach (var slot in _slots)
            {
                // Only slots with a positive count enter the cart; for example, counts 0, 2 and 1
                // yield two entries.
                if (slot.Count > 0)
                    cart.Add((slot.Item, slot.Count));
            }
            return cart;
        }

        private int GetTotalCost()
        {
            int total = 0;
            foreach (var slot in _slots)
                total += slot.TotalCost;
            return total;
        }

        private void ResetAllSlots()
        {
            foreach (var slot in _slots)
                slot.ResetCount();
        }

        private void UpdateDisplays()
        {
            if (_goldText != null)
                _goldText.text = $"Золото: {_shopManager.Gold}";

            int total = GetTotalCost();
            if (_totalCostText != null)
            {
                if (total > 0)
                {
                    // The total turns red when it exceeds current gold, for example 120 against
                    // 100 gold.
                    string color = total <= _shopManager.Gold ? "white" : "red";
                    _totalCostText.gameObject.SetActive(true);
                    _totalCostText.text = $"<color={color}>Итого: {total}g</color>";
                }
                else
                {
                    _totalCostText.gameObject.SetActive(false);
                }
            }

            if (_buyButton != null)
            {
                // Buy is enabled only for a non-empty cart the player can afford, matching the
                // checks in OnBuyClicked and TryBuyCart.
                _buyButton.interactable = total > 0 && total <= _shopManager.Gold;
            }
        }
    }
}
