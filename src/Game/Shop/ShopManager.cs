/*
 * Holds the shop phase's logic over the shared session data: shows or hides its root object when
 * the flow controller switches phases, spends gold, records bought items, and signals the end of
 * shopping through OnShopComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Game.Core;
using Game.Data;

namespace Game.Shop
{
    public class ShopManager : MonoBehaviour
    {
        [SerializeField] private GameObject _rootObject;

        [Inject] private GameSessionData _sessionData;
        [Inject] private ShopInventory _shopInventory;

        public int Gold => _sessionData.Gold;
        public ShopInventory Inventory => _shopInventory;

        public event Action OnShopComplete;

        public void Activate()
        {
            if (_rootObject != null) _rootObject.SetActive(true);
        }
        
        public void Deactivate()
        {
            if (_rootObject != null) _rootObject.SetActive(false);
        }

        /// <summary>
        /// The whole cart is accepted or rejected at once; on success each item is added once per
        /// unit, so a cart entry of one item with count 3 adds it three times.
        /// </summary>
        public bool TryBuyCart(List<(ItemData, int)> cart, int totalCost)
        {
            if (totalCost > _sessionData.Gold) return false;

            _sessionData.Gold -= totalCost;
            
            foreach (var (item, count) in cart)
            {
                for (int i = 0; i < count; i++)
                {
                    _sessionData.PurchasedItems.Add(item);
                }
            }

            return true;
        }

        public void Complete() => OnShopComplete?.Invoke();
    }
}
