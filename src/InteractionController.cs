/*
 * Lets the player interact with an object whose trigger collider they are inside. Entering the
 * trigger makes it the current target, shows the prompt and blocks dashing, and leaving undoes all
 * three and cancels any pending interaction. Pressing Interact calls an instant target at once;
 * otherwise a coroutine fills the prompt's bar over a dexterity-based duration and then interacts.
 */
using Game;
using Game.Core;
using MoreMountains.TopDownEngine;
using System.Collections;
using UnityEngine;
using Zenject;
public class InteractionController : MonoBehaviour
{
    private GameSessionData _sessionData;
    private InteractionUI _interactionUI;
    private CharacterDash3D _dash;
    private IInteractable currentTarget;
    private Coroutine interactionCoroutine;
    private GameInputActions _inputActions;

    private void Awake()
    {
        // Created in Awake so it exists before OnEnable subscribes to it.
        _inputActions = new GameInputActions();
        _dash = GetComponent<CharacterDash3D>();
    }

    private void Start()
    {
        _interactionUI = FindObjectOfType<InteractionUI>(true);
        _sessionData = ProjectContext.Instance.Container.Resolve<GameSessionData>();
    }

    void OnEnable()
    {
        _inputActions.Gameplay.Enable();
        _inputActions.Gameplay.Interact.performed += OnInteractPerformed;
    }

    void OnDisable()
    {
        _inputActions.Gameplay.Interact.performed -= OnInteractPerformed;
        _inputActions.Gameplay.Disable();
    }

    private void OnInteractPerformed(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        StartInteraction();
    }
    void StartInteraction()
    {
        if (currentTarget == null)
            return;

        if (currentTarget.IsInstant())
        {
            currentTarget.Interact(this);
            return;
        }

        // Для медленных взаимодействий запускаем корутину
        if (interactionCoroutine == null)
            interactionCoroutine = StartCoroutine(OpenProcess());
    }

    IEnumerator OpenProcess()
    {
        // Вычисляем длительность
        float duration = GetOpenDuration();
        float time = 0f;

        if (_interactionUI != null)
            _interactionUI.SetFill(0f);

        while (time < duration)
        {
            time += Time.deltaTime;
            if (_interactionUI != null)
                _interactionUI.SetFill(time / duration);
            yield return null;
        }

        // После задержки вызываем Interact()
        currentTarget.Interact(this);

        if (_interactionUI != null)
            _interactionUI.SetFill(0f);

        interactionCoroutine = null;
    }
    float GetOpenDuration()
    {
        // Without session data, dexterity defaults to 3.
        int dexterity = _sessionData != null ? _sessionData.Dexterity : 3;

        // Dexterity 3 gives 0.75 - 3.55 + 4.3 = 1.5 seconds and dexterity 1 gives 3.2 seconds; the
        // curve bottoms out near 0.1 seconds at dexterity 7 and rises again above that.
        float duration = 0.083333336f * dexterity * dexterity - 1.1833333f * dexterity + 4.3f;

        // The floor keeps time / duration in OpenProcess from dividing by zero or a negative.
        return Mathf.Max(duration, 0.1f);
    }

    void OnTriggerEnter(Collider other)
    {
        IInteractable interactable = other.GetComponent<IInteractable>();
        if (interactable != null)
        {
            // An earlier target is replaced without undoing its prompt or dash lock.
            currentTarget = interactable;
            if (_dash != null)
                _dash.PermitAbility(false);

            if (_interactionUI != null)
                _interactionUI.Show();
        }
    }

    void OnTriggerExit(Collider other)
    {
        IInteractable interactable = other.GetComponent<IInteractable>();
        // Leaving a trigger that is no longer the current target changes nothing.
        if (interactable != null && interactable == currentTarget)
        {
            if (interactionCoroutine != null)
            {
                StopCoroutine(interactionCoroutine);
                interactionCoroutine = null;
            }

            if (_dash != null)
                _dash.PermitAbility(true);

            if (_interactionUI != null)
                _interactionUI.Hide();

            currentTarget = null;
        }
    }
}
