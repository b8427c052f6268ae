// Stand-in for the TopDown engine's AI decision and dash ability; the AI brain that enters states
// is the host's part.
using UnityEngine;

namespace MoreMountains.Tools
{
    public abstract class AIDecision : MonoBehaviour
    {
        public abstract bool Decide();

        public virtual void OnEnterState()
        {
        }
    }
}

namespace MoreMountains.TopDownEngine
{
    public class CharacterDash3D : MonoBehaviour
    {
        /// <summary>
        /// Whether the last PermitAbility call allowed the dash.
        /// </summary>
        public bool AbilityPermitted { get; private set; } = true;

        public void PermitAbility(bool abilityPermitted) => AbilityPermitted = abilityPermitted;
    }
}
