/*
 * Binds the player config asset assigned in the Inspector and a single GameSessionData instance,
 * which both the squire selection scene and the game scene inject.
 */
using UnityEngine;
using Zenject;
using Game.Data;
using Game.Core;

namespace Game.Installers
{
    public class ProjectInstaller : MonoInstaller
    {
        [SerializeField] private PlayerConfig _playerConfig;

        public override void InstallBindings()
        {
            Container.Bind<PlayerConfig>().FromInstance(_playerConfig).AsSingle();
            Container.Bind<GameSessionData>().AsSingle();
        }
    }
}
