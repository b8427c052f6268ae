/*
 * Binds the gameplay scene's inventory services: one InventoryManager built by the container, plus
 * single instances of the inventory UI, input, interaction UI and session loader taken from scene
 * objects.
 */
using UnityEngine;
using Zenject;
using Game.Inventory;
using Game.GameScene;

namespace Game.Installers
{
    public class GameSceneInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // With no From clause the container constructs this plain class itself, once, and
            // injects that same instance everywhere.
            Container.Bind<InventoryManager>()
                .AsSingle();

            Container.Bind<InventoryUI>()
                .FromComponentInHierarchy()
                .AsSingle();
            Container.Bind<InventoryInput>()
                .FromComponentInHierarchy()
                .AsSingle();
            Container.Bind<InteractionUI>()
                .FromComponentInHierarchy()
                .AsSingle();
            
            Container.Bind<GameSessionLoader>()
                .FromComponentInHierarchy()
                .AsSingle();
        }
    }
}
