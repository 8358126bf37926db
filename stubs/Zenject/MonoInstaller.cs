// Stand-in for Zenject's MonoInstaller (the DI library cannot be had here): a scene component whose InstallBindings fills the SceneContext's container.
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }
}
