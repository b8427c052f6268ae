/*
 * A house tile on the squire selection screen that reacts to the pointer. Hovering shows the
 * border and tooltip, tints the image with the selected color and passes this tile's SquireData to
 * the injected manager. Leaving the tile undoes this and ends the hover, and a click sends the
 * data as a selection. Start fills the tooltip with the data and hides the border and tooltip, so
 * both begin hidden.
 */
using Game.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Game.SquireSelection
{
    public class HouseButtonUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        [SerializeField]
        private SquireData _squireData;
        [SerializeField]
        private Image _houseImage;
        [SerializeField]
        private Image _highlightBorder;
        [SerializeField]
        private SquireTooltipUI _tooltip;

        [SerializeField]
        private Color _defaultColor;
        [SerializeField]
        private Color _selectedColor;

        /// <summary>
        /// Zenject fills this field. Every pointer handler calls it without a null check, so it
        /// must be injected before any pointer event arrives.
        /// </summary>
        [Inject]
        private SquireSelectionManager _manager;

        private void Start()
        {
            if (_highlightBorder != null)
            {
                _highlightBorder.enabled = false;
            }

            if (_tooltip != null)
            {
                // The tooltip gets the data only once, here, so changing _squireData later leaves
                // it showing the old data.
                _tooltip.SetData(_squireData);
                _tooltip.Hide();
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // A tile with no data ignores hover entirely: no highlight, no tooltip, no manager
            // call and no tint.
            if (_squireData == null)
            {
                return;
            }

            if (_highlightBorder != null)
            {
                _highlightBorder.enabled = true;
            }

            if (_tooltip != null)
            {
                _tooltip.Show();
            }
            _manager.HandleHover(_squireData);
            _houseImage.color = _selectedColor;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Unlike enter and click, exit has no data check, so even a tile with no data calls
            // HandleHoverEnd and resets its color to _defaultColor.
            if (_highlightBorder != null)
            {
                _highlightBorder.enabled = false;
            }

            if (_tooltip != null)
            {
                _tooltip.Hide();
            }
            _manager.HandleHoverEnd();
            _houseImage.color = _defaultColor;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks on a tile with no data are ignored, so the manager never receives a null
            // selection from here.
            if (_squireData == null)
            {
                return;
            }
            _manager.HandleSelect(_squireData);
        }
    }
}
