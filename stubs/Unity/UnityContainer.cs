// Stand-in for Unity's container under its old namespace Microsoft.Practices.Unity: every call
// is handed on to the container of the Unity 5 package.
using System;
using Unity;

namespace Microsoft.Practices.Unity
{
    public class UnityContainer : IUnityContainer
    {
        private readonly global::Unity.IUnityContainer _container = new global::Unity.UnityContainer();

        /// <summary>
        /// The container resolves itself, since the modules take it in their constructors.
        /// </summary>
        public UnityContainer()
        {
            _container.RegisterInstance<IUnityContainer>(this);
        }

        public IUnityContainer RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
            return this;
        }

        public IUnityContainer RegisterType<TFrom, TTo>(string name) where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>(name);
            return this;
        }

        public IUnityContainer RegisterType<TFrom, TTo>(global::Unity.Lifetime.ITypeLifetimeManager lifetimeManager) where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>(lifetimeManager);
            return this;
        }

        public IUnityContainer RegisterInstance<TInterface>(TInterface instance)
        {
            _container.RegisterInstance<TInterface>(instance);
            return this;
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        public object Resolve(Type t, string name)
        {
            return _container.Resolve(t, name);
        }
    }
}
