// Small working replacement for Zenject: a container of single bindings with constructor and
// [Inject] field injection, a project context and one scene context a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly Dictionary<Type, BindingBuilder> _bindings = new Dictionary<Type, BindingBuilder>();

        public DiContainer(DiContainer parent) => _parent = parent;

        public BindingBuilder Bind<T>() => _bindings[typeof(T)] = new BindingBuilder(typeof(T), () => Instantiate(typeof(T)));

        public T Resolve<T>() => (T)Resolve(typeof(T));

        /// <summary>
        /// Asks this container, then its parents.
        /// </summary>
        private object Resolve(Type type)
        {
            for (DiContainer container = this; container != null; container = container._parent)
            {
                if (container._bindings.TryGetValue(type, out BindingBuilder binding))
                    return binding.Get();
            }
            throw new InvalidOperationException($"Unable to resolve type '{type.FullName}'");
        }

        private object Instantiate(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors().First();
            object instance = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            Inject(instance);
            return instance;
        }

        /// <summary>
        /// Fills the [Inject] fields, private and inherited ones included.
        /// </summary>
        public void Inject(object target)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InjectAttribute)))
                        field.SetValue(target, Resolve(field.FieldType));
                }
            }
        }
    }

    public class BindingBuilder
    {
        private readonly Type _type;
        private Func<object> _create;
        private bool _single;
        private bool _created;
        private object _instance;

        internal BindingBuilder(Type type, Func<object> create)
        {
            _type = type;
            _create = create;
        }

        public BindingBuilder FromInstance(object instance)
        {
            _create = () => instance;
            return this;
        }

        /// <summary>
        /// The first such component among the scene's objects, inactive ones included.
        /// </summary>
        public BindingBuilder FromComponentInHierarchy()
        {
            _create = () => Engine.Components(Engine.SceneRoots).FirstOrDefault(_type.IsInstanceOfType);
            return this;
        }

        public BindingBuilder AsSingle()
        {
            _single = true;
            return this;
        }

        internal object Get()
        {
            if (!_single)
                return _create();
            if (!_created)
            {
                _instance = _create();
                _created = true;
            }
            return _instance;
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public virtual void InstallBindings()
        {
        }
    }

    public abstract class Context : MonoBehaviour
    {
        protected DiContainer _container;

        /// <summary>
        /// Makes this context's container and runs the MonoInstallers on its object.
        /// </summary>
        protected DiContainer Install(DiContainer parent)
        {
            _container = new DiContainer(parent);
            foreach (MonoInstaller installer in gameObject.GetComponents<MonoInstaller>())
            {
                installer.Container = _container;
                installer.InstallBindings();
            }
            return _container;
        }
    }

    /// <summary>
    /// The one project-wide context; its installers run on first use.
    /// </summary>
    public class ProjectContext : Context
    {
        public static ProjectContext Instance => FindObjectOfType<ProjectContext>(true);

        public DiContainer Container => _container ?? Install(null);
    }

    public class SceneContext : Context
    {
        /// <summary>
        /// Called as the scene loads, before any Awake: binds the scene under the project container
        /// and injects every behaviour of the scene.
        /// </summary>
        internal void Run()
        {
            Install(ProjectContext.Instance.Container);
            foreach (MonoBehaviour behaviour in Engine.Components(Engine.SceneRoots).OfType<MonoBehaviour>().ToList())
                _container.Inject(behaviour);
        }
    }
}
