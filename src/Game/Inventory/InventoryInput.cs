/*
 * Maps gameplay input onto the inventory: the toggle action opens or closes InventoryUI, and each
 * of five slot actions activates the matching knight item through InventoryManager. The generated
 * input wrapper is created in Awake, handlers are attached in OnEnable and detached in OnDisable,
 * so input reaches the inventory only while this component is enabled.
 */
using UnityEngine;
using Zenject;
using UnityEngine.InputSystem;

namespace Game.Inventory
{
    public class InventoryInput : MonoBehaviour
    {
        [Inject] private InventoryUI _inventoryUI;
        [Inject] private InventoryManager _inventoryManager;
        
        private GameInputActions _inputActions;
        private System.Action<InputAction.CallbackContext>[] _slotHandlers;

        private void Awake()
        {
            _inputActions = new GameInputActions();
            // Slot actions one to five map to knight indices zero to four; for example, Slot3
            // activates KnightItems[2].
            _slotHandlers = new System.Action<InputAction.CallbackContext>[] { _ => OnSlotKey(0), _ => OnSlotKey(1), _ => OnSlotKey(2), _ => OnSlotKey(3), _ => OnSlotKey(4) };
        }

        private void OnEnable()
        {
            _inputActions.Gameplay.Enable();
            _inputActions.Gameplay.ToggleInventory.performed += OnToggleInventory;
            
            // The slot handlers are made once in Awake, so OnDisable can remove them.
            _inputActions.Gameplay.Slot1.performed += _slotHandlers[0];
            _inputActions.Gameplay.Slot2.performed += _slotHandlers[1];
            _inputActions.Gameplay.Slot3.performed += _slotHandlers[2];
            _inputActions.Gameplay.Slot4.performed += _slotHandlers[3];
            _inputActions.Gameplay.Slot5.performed += _slotHandlers[4];
        }

        private void OnDisable()
        {
            // Handlers are removed before the action map is disabled, so no callback remains
            // attached to a disabled map.
            _inputActions.Gameplay.ToggleInventory.performed -= OnToggleInventory;
            _inputActions.Gameplay.Slot1.performed -= _slotHandlers[0];
            _inputActions.Gameplay.Slot2.performed -= _slotHandlers[1];
            _inputActions.Gameplay.Slot3.performed -= _slotHandlers[2];
            _inputActions.Gameplay.Slot4.performed -= _slotHandlers[3];
            _inputActions.Gameplay.Slot5.performed -= _slotHandlers[4];
            _inputActions.Gameplay.Disable();
        }

        private void OnToggleInventory(InputAction.CallbackContext ctx)
        {
            _inventoryUI.Toggle();
        }

        /// <summary>
        /// Bounds and empty-slot checks happen inside ActivateKnightItem, so any index can be
        /// passed here.
        /// </summary>
        private void OnSlotKey(int index)
        {
            _inventoryManager.ActivateKnightItem(index);
        }
    }
}
