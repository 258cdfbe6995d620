namespace BasicSw.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm;

    /// <summary>A small ECU project on the host's stand-in, as the host holds it when it calls the plug-in.</summary>
    internal sealed class EcuProject
    {
        public EcuProject()
        {
            this.System = new ArSystem("System", new Application("Project", AppDomain.CurrentDomain.BaseDirectory));
            var ecu = this.System.HardwareTopology.EcuInstances.Add(new EcuInstanceValue("Ecu"));
            this.EcuConfiguration = ecu.EcuConfigurations.Add(new EcuConfiguration("EcuConfiguration"));
            this.NvmConfiguration = this.EcuConfiguration.ModuleConfigurations.Add(new ModuleConfiguration("NvM", "/torneTec_Sim/NvM"));
        }

        public ArSystem System { get; }

        public EcuConfiguration EcuConfiguration { get; }

        public ModuleConfiguration NvmConfiguration { get; }

        public static List<RawMessage> Log => MessageLog.Messages;

        public InternalBehaviorValue AddSwc(string name) => Example.Program.AddSwc(this.EcuConfiguration, name);

        /// <summary>Adds a need of 16 bytes with a port for each interface kind, as the example does.</summary>
        public SwcNvBlockNeedValue AddNeed(InternalBehaviorValue behavior, string name, int dataSets, params string[] interfaceKinds) =>
            Example.Program.AddNeed(behavior, name, dataSets, interfaceKinds);

        /// <summary>Runs Generate NvM Configuration on a cleared message log.</summary>
        public INvM GenerateConfig(PluginMessageMode mode = PluginMessageMode.Test)
        {
            Log.Clear();
            return NvmConfig.GenerateConfig(this.NvmConfiguration, mode);
        }

        /// <summary>Runs Generate NvM Configuration, applies the module to its configuration as the host does, then runs Generate NvM Component.</summary>
        public INvM GenerateComponent(double? period, string templateFileName = "Templates.NvM.arxml", Action<INvM> beforeComponent = null)
        {
            var module = this.GenerateConfig();
            this.NvmConfiguration.Apply(module);
            module.NvmCommon.NvMMainFunctionPeriod = period;
            beforeComponent?.Invoke(module);
            Log.Clear();
            var parameters = templateFileName == null ? new Dictionary<string, string>() : new Dictionary<string, string> { { "TemplateFileName", templateFileName } };
            return NvmGenerator.GenerateNvmComponent(module, this.NvmConfiguration, TemplateImporter.ImportTemplate, PluginMessageMode.Test, parameters);
        }

        public IEnumerable<string> Connections() => this.EcuConfiguration.EcuSWComposition.Connections.Elements.Select(c => c.BswPort.Name + "-" + c.ApplicationPort.Name);

        public static INvmBlockDescriptor Block(INvM module, long id) => module.NvmBlockDescriptor.Single(block => block.NvmNvramBlockIdentifier == id);

        public static IEnumerable<string> Logged<T>() where T : RawMessage => Log.OfType<T>().Select(message => string.Join(",", message.Parameters));
    }
}
