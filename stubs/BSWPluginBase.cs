// Stand-in for the host's API (the AUTOSAR ECU configuration tool that loads the plug-in):
// the helpers that basic software plug-ins call on the in-memory object model.
namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    using torneTec.CmnEcuConfigBaseServices;

    public static class MessageLinkHelper
    {
        public static string GenerateMessageLink(IModule module) => "module:" + module.GetName();
    }
}

namespace torneTec.SystemDesk.Libraries.BSWPluginBase.Automation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.SystemDesk.Components.AutomationFacade;

    public static class AutomationHelper
    {
        /// <summary>The names from the root of the model down to the value, "/"-joined.</summary>
        public static string GetQualifiedName(IValue value)
        {
            var names = new List<string>();
            for (object current = value; current is IValue named && !(current is IApplication); current = named.Parent)
            {
                if (!string.IsNullOrEmpty(named.Name))
                {
                    names.Insert(0, named.Name);
                }
            }

            return "/" + string.Join("/", names);
        }

        /// <summary>A parameter of a container of the module applied to the configuration; null when unset.</summary>
        public static ParameterValue GetParameterValue(IModuleConfiguration configuration, string containerName, string parameterName)
        {
            object value = Read(Read((configuration as ModuleConfiguration)?.Module, containerName), parameterName);
            return value == null ? null : new ParameterValue(value.ToString());
        }

        public static RunnableValue CreateOrGetRunnable(IInternalBehaviorValue internalBehavior, string name)
        {
            var runnables = ((InternalBehaviorValue)internalBehavior).Runnables;
            return runnables.Item(name) ?? runnables.Add(new RunnableValue(name));
        }

        /// <summary>Maps the runnable to the ECU configuration's task of that name, made on first use.</summary>
        public static TaskValue MapMainFunctionToTask(RunnableValue runnable, string taskName, IEcuConfiguration ecuConfiguration)
        {
            var tasks = ((EcuConfiguration)ecuConfiguration).Tasks;
            var task = tasks.Item(taskName) ?? tasks.Add(new TaskValue(taskName));
            if (!task.Runnables.Contains(runnable))
            {
                task.Runnables.Add(runnable);
            }

            return task;
        }

        public static void SetTaskSampleTime(TaskValue task, double sampleTime) => task.SampleTime = sampleTime;

        private static object Read(object target, string propertyName) =>
            target?.GetType().GetInterfaces().Select(type => type.GetProperty(propertyName)).FirstOrDefault(property => property != null)?.GetValue(target);
    }

    /// <summary>Connects the ports of a basic software component with application ports in its composition.</summary>
    public sealed class AutomationBswConnectionHelper : IDisposable
    {
        private readonly EcuSoftwareComposition composition;

        public AutomationBswConnectionHelper(IAtomicSoftwareComponentValue bswComponent)
        {
            this.composition = ((Value)bswComponent).Ancestor<EcuSoftwareComposition>();
        }

        /// <summary>The connection between the two ports, made if it is not there; null when the application isn't in the composition.</summary>
        public BswConnectionValue CreateOrGetBswConnection(IPortValue bswPort, IPortValue applicationPort)
        {
            var application = (applicationPort as Value)?.Ancestor<IAtomicSoftwareComponentValue>();
            if (this.composition == null || application == null || !this.composition.AtomicSoftwareComponents.Elements.Contains(application))
            {
                return null;
            }

            return this.composition.Connections.Elements.FirstOrDefault(c => c.BswPort == bswPort && c.ApplicationPort == applicationPort)
                ?? this.composition.Connections.Add(new BswConnectionValue(bswPort.Name + "_" + application.Name + "_" + applicationPort.Name, bswPort, applicationPort));
        }

        public void Dispose()
        {
        }
    }
}
