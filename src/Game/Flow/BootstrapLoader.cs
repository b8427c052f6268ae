/*
 * Loads the configured main menu scene as soon as this object starts, passing control on from the
 * bootstrap scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Flow
{
    public class BootstrapLoader : MonoBehaviour
    {
        [SerializeField] private string _mainMenuScene = "MainMenu";

        private void Start()
        {
            SceneManager.LoadScene(_mainMenuScene);
        }
    }
}
