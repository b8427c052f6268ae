/*
 * Main menu controller: the start button loads the squire selection scene and the exit button
 * quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game.Flow
{
    public class MainMenuUI : MonoBehaviour
    {
        [SerializeField] private Button _startButton;
        [SerializeField] private Button _exitButton;
        [SerializeField] private string _squireSelectionScene = "SquireSelection";

        private void Start()
        {
            // Either button may be left unassigned in the Inspector, in which case its listener is
            // skipped and no error is raised.
            if (_startButton != null)
                _startButton.onClick.AddListener(OnStartClicked);
            
            if (_exitButton != null)
                _exitButton.onClick.AddListener(OnExitClicked);
        }

        private void OnStartClicked()
        {
            SceneManager.LoadScene(_squireSelectionScene);
        }

        private void OnExitClicked()
        {
            Application.Quit();
        }
    }
}
