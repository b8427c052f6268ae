/*
 * Interactable that rotates itself 90 degrees about Y on first use and ignores every later use.
 */
using UnityEngine;
public class Door : MonoBehaviour, IInteractable
{
    public Transform interactionPoint;
    bool isOpen;

    public void Interact(InteractionController controller)
    {
        if (isOpen)
            return;

        isOpen = true;

        Debug.Log("Дверь открыта");
        transform.Rotate(0, 90, 0);
    }

    public Transform GetInteractionPoint()
    {
        if (interactionPoint != null)
            return interactionPoint;

        return transform;
    }

    /// <summary>
    /// Returning false makes InteractionController run its timed fill before calling Interact.
    /// </summary>
    public bool IsInstant()
    {
        return false;
    }
}
