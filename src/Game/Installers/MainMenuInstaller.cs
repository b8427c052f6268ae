/*
 * Installer for the main menu scene; it adds no bindings of its own.
 */
using Zenject;

namespace Game.Installers
{
    public class MainMenuInstaller : MonoInstaller
    {
        public override void InstallBindings() { }
    }
}
