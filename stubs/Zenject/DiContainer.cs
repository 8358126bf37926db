// Stand-in for Zenject's DiContainer (the DI library cannot be had here): single-instance bindings by type and [Inject] field/property injection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        internal sealed class Binding
        {
            public Type Type;
            public object Instance;
            public bool Interfaces;
        }

        internal readonly List<Binding> Bindings = new List<Binding>();
        private readonly Dictionary<Type, Binding> byType = new Dictionary<Type, Binding>();

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
        }

        /// <summary>
        /// Zenject registers a bare Bind with no further call as a transient binding; in this stub
        /// the binding is never added unless FromInstance or AsSingle follows.
        /// </summary>
        public Binder<T> Bind<T>()
        {
            return new Binder<T>(this, new Binding { Type = typeof(T) });
        }

        public Binder<T> BindInterfacesAndSelfTo<T>()
        {
            return new Binder<T>(this, new Binding { Type = typeof(T), Interfaces = true });
        }

        internal void Add(Binding binding)
        {
            if (!Bindings.Contains(binding))
            {
                // A second binding for the same type throws here. Zenject accepts several bindings
                // for one contract and reports an error only when a single Resolve finds more than
                // one.
                byType.Add(binding.Type, binding);
                Bindings.Add(binding);
                if (binding.Interfaces)
                {
                    // Each interface resolves to the first binding that offers it.
                    foreach (Type iface in binding.Type.GetInterfaces())
                    {
                        byType.TryAdd(iface, binding);
                    }
                }
            }
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), null);
        }

        private object Resolve(Type type, string neededBy)
        {
            Binding binding;
            if (!byType.TryGetValue(type, out binding))
            {
                throw new InvalidOperationException("Zenject: nothing is bound to " + type.FullName + (neededBy == null ? "" : ", needed by " + neededBy));
            }
            if (binding.Instance == null)
            {
                // Resolved before SceneContext made the singletons: make it now.
                Create(binding);
                Inject(binding.Instance);
            }
            return binding.Instance;
        }

        internal void Create(Binding binding)
        {
            if (binding.Instance != null)
            {
                return;
            }
            if (typeof(Component).IsAssignableFrom(binding.Type))
            {
                binding.Instance = new GameObject(binding.Type.Name).AddComponent(binding.Type);
            }
            else
            {
                // Only a public parameterless constructor works here. Zenject injects constructor
                // parameters from the container.
                binding.Instance = Activator.CreateInstance(binding.Type);
            }
        }

        public void Inject(object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(InjectAttribute)))
                    {
                        f.SetValue(target, Resolve(f.FieldType, t.Name + "." + f.Name));
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(flags))
                {
                    if (p.IsDefined(typeof(InjectAttribute)))
                    {
                        p.SetValue(target, Resolve(p.PropertyType, t.Name + "." + p.Name));
                    }
                }
            }
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
        }
    }

    /// <summary>What Bind and BindInterfacesAndSelfTo return: the binding counts once FromInstance or AsSingle is called.</summary>
    public class Binder<T>
    {
        private readonly DiContainer container;
        private readonly DiContainer.Binding binding;

        internal Binder(DiContainer container, DiContainer.Binding binding)
        {
            this.container = container;
            this.binding = binding;
        }

        public Binder<T> FromInstance(T instance)
        {
            binding.Instance = instance;
            container.Add(binding);
            return this;
        }

        public void AsSingle()
        {
            container.Add(binding);
        }
    }
}
