/*
 * Binds the squire selection scene: the squire database and shop inventory assets assigned in the
 * Inspector, plus the flow controller and the squire, shop and embark managers found on scene
 * objects. GameStartFlowController receives the three managers through these bindings.
 */
using UnityEngine;
using Zenject;
using Game.Data;
using Game.Flow;
using Game.SquireSelection;
using Game.Shop;

namespace Game.Installers
{
    public class SquireSelectionInstaller : MonoInstaller
    {
        [SerializeField] private SquireDatabase _squireDatabase;
        [SerializeField] private ShopInventory _shopInventory;

        public override void InstallBindings()
        {
            Container.Bind<SquireDatabase>().FromInstance(_squireDatabase).AsSingle();
            Container.Bind<ShopInventory>().FromInstance(_shopInventory).AsSingle();
            
            // FromComponentInHierarchy searches the scene for the component, so each of these must
            // exist in the scene for injection to resolve.
            Container.Bind<GameStartFlowController>()
                .FromComponentInHierarchy()
                .AsSingle();
            Container.Bind<SquireSelectionManager>()
                .FromComponentInHierarchy()
                .AsSingle();
            Container.Bind<ShopManager>()
                .FromComponentInHierarchy()
                .AsSingle();
            Container.Bind<EmbarkManager>()
                .FromComponentInHierarchy()
                .AsSingle();
        }
    }
}
