/*
 * Drives the squire selection scene through three phases: squire choice, shop, then embarking into
 * the game scene. On start it resets the shared session data, subscribes to the squire and shop
 * completion events, and enters the first phase. The squire event stores the chosen squire before
 * advancing, and the shop event only advances.
 */
using UnityEngine;
using Zenject;
using Game.Core;
using Game.Data;
using Game.SquireSelection;
using Game.Shop;

namespace Game.Flow
{
    public class GameStartFlowController : MonoBehaviour
    {
        [Inject] private GameSessionData _sessionData;
        [Inject] private SquireSelectionManager _squireSelection;
        [Inject] private ShopManager _shopManager;
        [Inject] private EmbarkManager _embarkManager;

        private GamePhase _currentPhase;

        private void Start()
        {
            // Reset is called before any phase opens, so it runs ahead of any squire or purchase
            // writes made in this scene.
            _sessionData.Reset();

            _squireSelection.OnSquireSelected += OnSquireSelected;
            _shopManager.OnShopComplete += OnShopComplete;

            SetPhase(GamePhase.SquireSelection);
        }

        /// <summary>
        /// Unsubscribes so the managers stop calling into this destroyed controller; the null
        /// checks cover managers already gone during teardown.
        /// </summary>
        private void OnDestroy()
        {
            if (_squireSelection != null)
                _squireSelection.OnSquireSelected -= OnSquireSelected;
            
            if (_shopManager != null)
                _shopManager.OnShopComplete -= OnShopComplete;
        }

        private void SetPhase(GamePhase phase)
        {
            _currentPhase = phase;

            // Both panels are hidden first so only the new phase's panel is visible; the Embark
            // phase shows neither and loads the game scene instead.
            _squireSelection.Deactivate();
            _shopManager.Deactivate();

            switch (phase)
            {
                case GamePhase.SquireSelection:
                    _squireSelection.Activate();
                    break;
                case GamePhase.Shop:
                    _shopManager.Activate();
                    break;
                case GamePhase.Embark:
                    _embarkManager.Embark();
                    break;
            }
        }

        private void OnSquireSelected(SquireData squire)
        {
            _sessionData.SelectedSquire = squire;
            SetPhase(GamePhase.Shop);
        }

        private void OnShopComplete()
        {
            SetPhase(GamePhase.Embark);
        }
    }
}
