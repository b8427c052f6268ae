/*
 * AI decision that turns true once _timer seconds have passed since its state was entered, counted
 * by a coroutine restarted on each entry.
 */
using UnityEngine;
using MoreMountains.Tools;
using System.Collections;
public class AIDecisionTimer : AIDecision
{
    bool _timerIsEnd = false;

    [Header("Timer")]
    [SerializeField]
    private float _timer = 5f;

    private Coroutine _timerCoroutine;

    public override bool Decide()
    {
        return _timerIsEnd;
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        _timerIsEnd = false;
        // Stopping the earlier countdown keeps it from setting the flag early after a re-entry.
        if (_timerCoroutine != null)
            StopCoroutine(_timerCoroutine);
        _timerCoroutine = StartCoroutine(TimerCoroutine());
    }

    IEnumerator TimerCoroutine()
    {
        yield return new WaitForSeconds(_timer);
        _timerIsEnd = true;
    }
}
