/*
 * Ends the pre-game flow by loading the gameplay scene; GameStartFlowController calls Embark when
 * the phase switches to Embark.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Game.Core;
using Game.Inventory;

namespace Game.Flow
{
    public class EmbarkManager : MonoBehaviour
    {
        [SerializeField] private string _gameSceneName = "Game";

        [Inject] private GameSessionData _sessionData;

        public void Embark()
        {
            SceneManager.LoadScene(_gameSceneName);
        }
    }
}
