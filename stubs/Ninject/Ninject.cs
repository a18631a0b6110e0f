// Stand-in for Ninject, Ninject.Web.Common and the MVC hook-up of Ninject.MVC3, which NuGet does not serve here:
// only what App_Start/NinjectWebCommon.cs calls. The kernel builds a type through its longest constructor, from the
// bindings; MVC gets its controllers from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        BindingToSyntax<T> Bind<T>();
        object Get(Type type);
    }

    public class BindingToSyntax<T>
    {
        readonly StandardKernel kernel;

        internal BindingToSyntax(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            // Binding a type again replaces its earlier binding in this stub, whereas Ninject
            // keeps both, and a later Get of that type then throws.
            kernel.Bindings[typeof(T)] = () => kernel.Get(typeof(TImplementation));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            kernel.Bindings[typeof(T)] = () => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        internal readonly Dictionary<Type, Func<object>> Bindings = new Dictionary<Type, Func<object>>();

        public BindingToSyntax<T> Bind<T>()
        {
            return new BindingToSyntax<T>(this);
        }

        public object Get(Type type)
        {
            Func<object> binding;
            if (Bindings.TryGetValue(type, out binding))
                return binding();
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            // An unbound abstract or constructorless type gives null in this stub, unlike Ninject,
            // which throws an ActivationException.
            if (type.IsAbstract || constructor == null)
                return null;
            return constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            Bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(type => kernel.Get(type), type => Enumerable.Empty<object>());
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    // Ninject.Web.Common's modules: nothing here needs them to act.
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    public class OnePerRequestHttpModule : NinjectHttpModule { }

    public class HttpApplicationInitializationHttpModule : NinjectHttpModule { }
}
