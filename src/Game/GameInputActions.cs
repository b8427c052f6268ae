/*
 * Builds one "Gameplay" input action map in code with seven keyboard button actions, exposed as
 * readonly fields on a nested class. Constructing GameInputActions creates the map and its
 * bindings. The actions only report input after Gameplay.Enable is called, and Gameplay.Disable
 * switches them all off together.
 */
using UnityEngine.InputSystem;

namespace Game
{
    public class GameInputActions
    {
        public readonly GameplayActions Gameplay;

        public GameInputActions()
        {
            Gameplay = new GameplayActions();
        }

        public class GameplayActions
        {
            public readonly InputAction ToggleInventory;
            public readonly InputAction Slot1;
            public readonly InputAction Slot2;
            public readonly InputAction Slot3;
            public readonly InputAction Slot4;
            public readonly InputAction Slot5;
            public readonly InputAction Interact;

            private readonly InputActionMap _map;

            public GameplayActions()
            {
                _map = new InputActionMap("Gameplay");
                // Each action gets its single keyboard binding here, while the map is still
                // disabled, because an enabled map does not accept new actions.
                ToggleInventory = _map.AddAction("ToggleInventory", InputActionType.Button, "<Keyboard>/tab");
                // Keys 1 to 5 map in order to Slot1 to Slot5.
                Slot1 = _map.AddAction("Slot1", InputActionType.Button, "<Keyboard>/1");
                Slot2 = _map.AddAction("Slot2", InputActionType.Button, "<Keyboard>/2");
                Slot3 = _map.AddAction("Slot3", InputActionType.Button, "<Keyboard>/3");
                Slot4 = _map.AddAction("Slot4", InputActionType.Button, "<Keyboard>/4");
                Slot5 = _map.AddAction("Slot5", InputActionType.Button, "<Keyboard>/5");
                Interact = _map.AddAction("Interact", InputActionType.Button, "<Keyboard>/f");
            }

            public void Enable()
            {
                // Enabling the map turns on all seven actions at once, so none of them can be
                // enabled on its own through this class.
                _map.Enable();
            }

            public void Disable()
            {
                _map.Disable();
            }
        }
    }
}
