/*
 * Controls the squire choice panel: the flow controller shows or hides its root object, and
 * HandleSelect reports the chosen squire through OnSquireSelected.
 */
using System;
using UnityEngine;
using Zenject;
using Game.Data;

namespace Game.SquireSelection
{
    public class SquireSelectionManager : MonoBehaviour
    {
        [SerializeField] private GameObject _rootObject;
        
        [Inject] private SquireDatabase _database;

        /// <summary>
        /// GameStartFlowController listens here, stores the squire in the session data and advances
        /// to the shop phase.
        /// </summary>
        public event Action<SquireData> OnSquireSelected;

        public void Activate()
        {
            if (_rootObject != null) _rootObject.SetActive(true);
        }
        
        public void Deactivate()
        {
            if (_rootObject != null) _rootObject.SetActive(false);
        }

        public void HandleHover(SquireData squire) { }
        
        public void HandleHoverEnd() { }
        
        public void HandleSelect(SquireData squire) 
        {
            OnSquireSelected?.Invoke(squire);
        }
    }
}
