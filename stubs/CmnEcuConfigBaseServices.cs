// Stand-in for the host's API (the AUTOSAR ECU configuration tool that loads the plug-in):
// module wrappers made at run time for a module's interface, their containers and attributes.
namespace torneTec.CmnEcuConfigBaseServices.Messages
{
    using torneTec.SystemDesk.Core;

    public interface IMessage
    {
        RawMessage ToRawMessage();
    }
}

namespace torneTec.CmnEcuConfigBaseServices
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
        using Castle.DynamicProxy;
    using torneTec.CmnEcuConfigBaseServices.Messages;

    public enum PluginMessageMode
    {
        None,
        Test,
    }

    public delegate void ImportTemplateDelegate(torneTec.SystemDesk.Components.AutomationFacade.IModuleConfiguration configuration, Dictionary<string, string> parameters, PluginMessageMode pluginMessageMode);

    [AttributeUsage(AttributeTargets.Interface)]
    public class DefinitionRefAttribute : Attribute
    {
        public DefinitionRefAttribute(string reference) => this.Reference = reference;

        public string Reference { get; }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public class RefinedDefinitionRefAttribute : Attribute
    {
        public RefinedDefinitionRefAttribute(string reference) => this.Reference = reference;

        public string Reference { get; }
    }

    public interface IModule
    {
        void SetName(string name);

        string GetName();

        ApplyCancelList<CustomStringAttribute> CustomStringAttributes { get; }
    }

    public interface IModuleContainer
    {
        string GetName();
    }

    public interface IContainers<T> : IEnumerable<T>
    {
        T AddNew(string name);
    }

    /// <summary>A list whose edits the host applies or cancels together.</summary>
    public class ApplyCancelList<T> : List<T>
    {
    }

    public class CustomStringAttribute : torneTec.SystemDesk.Components.AutomationFacade.ICustomStringAttribute
    {
        public CustomStringAttribute(string name, string value)
        {
            this.Name = name;
            this.AttributeValue = value;
        }

        public string Name { get; }

        public string AttributeValue { get; }
    }

    /// <summary>Base of every module object; the module's own interface is added at run time.</summary>
    public class Module : IModule
    {
        private string name;

        public string ImplementationRef { get; set; }

        public ApplyCancelList<CustomStringAttribute> CustomStringAttributes { get; } = new ApplyCancelList<CustomStringAttribute>();

        public void SetName(string name) => this.name = name;

        public string GetName() => this.name;
    }

    /// <summary>Base of every container object; the container's interface is added at run time.</summary>
    public class ModuleContainer : IModuleContainer
    {
        public string Name { get; set; }

        public string GetName() => this.Name;
    }

    /// <summary>Makes module and container objects for the interfaces that a module definition declares.</summary>
    public static class WrapperGenerator
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        public static object CreateNewModuleClass(string definitionFilename, string definitionReference, Type type, object parent, out List<IMessage> messages)
        {
            messages = new List<IMessage>();
            return Generator.CreateClassProxy(typeof(Module), new[] { type }, new PropertyStore());
        }

        internal static object CreateContainer(Type type, string name)
        {
            var container = (ModuleContainer)Generator.CreateClassProxy(typeof(ModuleContainer), new[] { type }, new PropertyStore());
            container.Name = name;
            return container;
        }

        /// <summary>Keeps the value of each property of the added interface.</summary>
        private class PropertyStore : IInterceptor
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public void Intercept(IInvocation invocation)
            {
                string method = invocation.Method.Name;
                if (invocation.Method.DeclaringType.IsAssignableFrom(invocation.Proxy.GetType().BaseType) || !(method.StartsWith("get_") || method.StartsWith("set_")))
                {
                    // a member of the base class (Module or ModuleContainer) keeps its own body
                    invocation.Proceed();
                }
                else if (method.StartsWith("set_"))
                {
                    this.values[method.Substring(4)] = invocation.Arguments[0];
                }
                else
                {
                    if (!this.values.TryGetValue(method.Substring(4), out object value))
                    {
                        this.values[method.Substring(4)] = value = NewValue(invocation.Method.ReturnType, method.Substring(4));
                    }

                    invocation.ReturnValue = value;
                }
            }

            private static object NewValue(Type type, string name)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IContainers<>))
                {
                    return Activator.CreateInstance(typeof(Containers<>).MakeGenericType(type.GetGenericArguments()));
                }

                if (typeof(IModuleContainer).IsAssignableFrom(type))
                {
                    return CreateContainer(type, name);
                }

                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
        }

        private class Containers<T> : IContainers<T>
        {
            private readonly List<T> items = new List<T>();

            public T AddNew(string name)
            {
                var item = (T)CreateContainer(typeof(T), name);
                this.items.Add(item);
                return item;
            }

            public IEnumerator<T> GetEnumerator() => this.items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }
}
