/*
 * When the game scene starts, fills the inventory with the items bought in the shop, read from the
 * shared session data.
 */
using UnityEngine;
using Zenject;
using Game.Core;
using Game.Inventory;

namespace Game.GameScene
{
    public class GameSessionLoader : MonoBehaviour
    {
        [Inject] private GameSessionData _sessionData;
        [Inject] private InventoryManager _inventoryManager;

        private void Start()
        {
            _inventoryManager.LoadPurchasedItems(_sessionData.PurchasedItems);
        }
    }
}
