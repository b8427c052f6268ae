/*
 * Shows, hides and fills the interaction prompt; it starts hidden from Awake, and hiding also
 * empties the fill bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionUI : MonoBehaviour
{
    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private Image _backgroundImage;

    [SerializeField]
    private Image _fillImage;

    void Awake()
    {
        Hide();
    }

    public void Show()
    {
        if (_root != null)
            _root.SetActive(true);
    }

    public void Hide()
    {
        if (_root == null)
            return;
        _root.SetActive(false);
        // Only reached when _root is set, so a missing root leaves the fill untouched.
        SetFill(0f);
    }

    public void SetFill(float value)
    {
        if (_fillImage != null)
            _fillImage.fillAmount = value;
    }
}
