// Stand-in for WebActivatorEx, which NuGet does not serve here: calls the methods that the loaded assemblies name in
// PreApplicationStartMethod before the application starts, and those in ApplicationShutdownMethod when it ends.
using System;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.PreApplicationStartMethodAttribute), "Run")]

namespace WebActivatorEx
{
    public class PreApplicationStartMethodAttribute : Attribute
    {
        readonly Type type;
        readonly string methodName;

        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public static void Run()
        {
            Call(typeof(PreApplicationStartMethodAttribute));
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Call(typeof(ApplicationShutdownMethodAttribute));
        }

        static void Call(Type attribute)
        {
            // No Order property here, unlike WebActivatorEx: methods run in assembly load order.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (PreApplicationStartMethodAttribute method in assembly.GetCustomAttributes(attribute, false))
                    if (method.GetType() == attribute)
                        method.type.GetMethod(method.methodName).Invoke(null, null);
        }
    }

    public class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }
}
