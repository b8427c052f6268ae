/*
 * Tooltip for a squire: fills the name and three stat lines from the squire's data and shows or
 * hides its panel.
 */
using UnityEngine;
using TMPro;
using Game.Data;

namespace Game.SquireSelection
{
    public class SquireTooltipUI : MonoBehaviour
    {
        [SerializeField] private GameObject _panel;
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private TextMeshProUGUI _statsText;

        public void SetData(SquireData squire)
        {
            // A null squire leaves the previously shown text in place.
            if (squire == null) return;

            // Unity's object truth test skips any text field left unassigned in the Inspector.
            if (_nameText) _nameText.text = squire.SquireName;
            if (_statsText) _statsText.text = $"Сила: {squire.Strength}\nЛовкость: {squire.Dexterity}\nМудрость: {squire.Wisdom}";
        }

        public void Show()
        {
            if (_panel != null) _panel.SetActive(true);
        }

        public void Hide()
        {
            if (_panel != null) _panel.SetActive(false);
        }
    }
}
