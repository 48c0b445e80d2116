// Stand-in for Unity's container under its old namespace Microsoft.Practices.Unity: the registry
// serves Unity 5, whose namespace is Unity, so UnityContainer hands every call on to it.
using System;
using Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// The dependency injection container that the host hands to the modules.
    /// </summary>
    public interface IUnityContainer
    {
        IUnityContainer RegisterType<TFrom, TTo>() where TTo : TFrom;

        IUnityContainer RegisterType<TFrom, TTo>(string name) where TTo : TFrom;

        IUnityContainer RegisterType<TFrom, TTo>(ITypeLifetimeManager lifetimeManager) where TTo : TFrom;

        IUnityContainer RegisterInstance<TInterface>(TInterface instance);

        T Resolve<T>();

        object Resolve(Type t, string name);
    }
}
