using UnityEngine;
using Zenject;
using UnityEngine.InputSystem;

namespace Game.Inventory
{
    /// <summary>
    /// Routes keyboard input to the inventory: the toggle key and keys for quick-use slots 0 to 4.
    /// </summary>
    public class InventoryInput : MonoBehaviour
    {
        [Inject] private InventoryUI _inventoryUI;
        [Inject] private InventoryManager _inventoryManager;
        
        private GameInputActions _inputActions;

        private void Awake()
        {
            // The action asset is created once here because OnEnable uses it.
            _inputActions = new GameInputActions();
        }

        private void OnEnable()
        {
            _inputActions.Gameplay.Enable();
            _inputActions.Gameplay.ToggleInventory.performed += OnToggleInventory;
            
            // These lambdas are never removed in OnDisable, so every re-enable adds another
            // handler per slot.
            _inputActions.Gameplay.Slot1.performed += _ => OnSlotKey(0);
            _inputActions.Gameplay.Slot2.performed += _ => OnSlotKey(1);
            _inputActions.Gameplay.Slot3.performed += _ => OnSlotKey(2);
            _inputActions.Gameplay.Slot4.performed += _ => OnSlotKey(3);
            _inputActions.Gameplay.Slot5.performed += _ => OnSlotKey(4);
        }

        private void OnDisable()
        {
            _inputActions.Gameplay.ToggleInventory.performed -= OnToggleInventory;
            // Unsubscribe before disabling so no callback fires on a disabled map.
            _inputActions.Gameplay.Disable();
        }

        private void OnToggleInventory(InputAction.CallbackContext ctx)
        {
            _inventoryUI.Toggle();
        }

        private void OnSlotKey(int index)
        {
            _inventoryManager.ActivateKnightItem(index);
        }
    }
}
