// Stand-in for Unity's Input System: action maps built in code, and key presses that the host
// sends by key name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Button
    }

    public class InputAction
    {
        internal readonly string binding;

        internal InputAction(string binding) => this.binding = binding;

        public event Action<CallbackContext> performed;

        internal void Perform() => performed?.Invoke(new CallbackContext());

        public struct CallbackContext
        {
        }
    }

    public class InputActionMap
    {
        internal static readonly List<InputActionMap> Enabled = new List<InputActionMap>();
        private readonly List<InputAction> _actions = new List<InputAction>();

        public InputActionMap(string name)
        {
        }

        public InputAction AddAction(string name, InputActionType type, string binding)
        {
            var action = new InputAction(binding);
            _actions.Add(action);
            return action;
        }

        public void Enable()
        {
            if (!Enabled.Contains(this))
                Enabled.Add(this);
        }

        public void Disable() => Enabled.Remove(this);

        /// <summary>
        /// Performs every action of an enabled map bound to that keyboard key, e.g. "tab" or "1".
        /// </summary>
        public static void PressKey(string key)
        {
            foreach (InputAction action in Enabled.ToList().SelectMany(map => map._actions).Where(a => a.binding == "<Keyboard>/" + key))
                action.Perform();
        }
    }
}
