using UnityEngine;

/// <summary>
/// Something the InteractionController can use while it is in range.
/// </summary>
public interface IInteractable
{
    void Interact(InteractionController controller);
    Transform GetInteractionPoint();
    bool IsInstant();
}
