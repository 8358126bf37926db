// Stand-in for Zenject's SceneContext (the DI library cannot be had here): builds the container on Awake, then drives Initialize/Tick/LateTick.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Zenject's SceneContext also calls Dispose on bound IDisposable objects when it is destroyed;
    /// this stub has no such step.
    /// </summary>
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> installers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer();
            foreach (MonoInstaller installer in installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            // All singletons exist before anything is injected, so they may inject one another.
            List<DiContainer.Binding> bindings = new List<DiContainer.Binding>(Container.Bindings);
            foreach (DiContainer.Binding binding in bindings)
            {
                Container.Create(binding);
            }
            foreach (DiContainer.Binding binding in bindings)
            {
                Container.Inject(binding.Instance);
            }
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>(true))
            {
                Container.Inject(behaviour);
            }
        }

        private void Start()
        {
            foreach (IInitializable item in Bound<IInitializable>())
            {
                item.Initialize();
            }
        }

        private void Update()
        {
            foreach (ITickable item in Bound<ITickable>())
            {
                item.Tick();
            }
        }

        private void LateUpdate()
        {
            foreach (ILateTickable item in Bound<ILateTickable>())
            {
                item.LateTick();
            }
        }

        /// <summary>Only BindInterfacesAndSelfTo bindings take part, in binding order.</summary>
        private IEnumerable<T> Bound<T>()
        {
            foreach (DiContainer.Binding binding in Container.Bindings.ToArray())
            {
                if (binding.Interfaces && binding.Instance is T)
                {
                    yield return (T)binding.Instance;
                }
            }
        }
    }
}
