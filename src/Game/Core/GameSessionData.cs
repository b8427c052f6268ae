using System.Collections.Generic;
using Game.Data;

namespace Game.Core
{
    /// <summary>
    /// The one session of a run: gold, the chosen companion and purchases, kept across scenes.
    /// </summary>
    public class GameSessionData
    {
        private readonly PlayerConfig _playerConfig;

        public int Gold { get; set; }
        public List<ItemData> PurchasedItems { get; } = new List<ItemData>();
        public SquireData SelectedSquire { get; set; }

        /// <summary>
        /// The knight's dexterity plus the chosen companion's; the knight's alone while none is chosen.
        /// </summary>
        public int Dexterity => _playerConfig.Dexterity + (SelectedSquire != null ? SelectedSquire.Dexterity : 0);

        public GameSessionData(PlayerConfig playerConfig)
        {
            _playerConfig = playerConfig;
            Reset();
        }

        public void Reset()
        {
            Gold = _playerConfig.StartingGold;
            PurchasedItems.Clear();
            SelectedSquire = null;
        }
    }
}
