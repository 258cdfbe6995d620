/*
 * Checks Generate NvM Component through EcuProject.GenerateComponent. That helper generates and
 * applies the configuration, sets the main function period, and imports the NvM template with the
 * stub TemplateImporter. The tests then read the NvM software component's name and implementation
 * path, the task that runs its main function, the connections (listed as
 * "BswPort-ApplicationPort"), and the messages logged. Most tests start from
 * ProjectWithThreeNeeds, whose blocks 2 to 4 each lack different port kinds.
 */
namespace BasicSw.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm;
    using torneTec.SystemDesk.Plugins.BasicSw.Messages;
    using Xunit;
    using static EcuProject;

    public class NvmGeneratorTests
    {
        /// <summary>
        /// Counter has all three kinds, Calibration has no notification port and Log has no
        /// administration port. That gives the 3 + 2 + 2 = 7 connections the tests expect.
        /// </summary>
        private static EcuProject ProjectWithThreeNeeds()
        {
            var project = new EcuProject();
            var first = project.AddSwc("SwcA");
            project.AddNeed(first, "Counter", 1, "NvMService", "NvMAdministration", "NvMNotifyJobFinished");
            project.AddNeed(first, "Calibration", 1, "NvMService", "NvMAdministration");
            project.AddNeed(project.AddSwc("SwcB"), "Log", 1, "NvMService", "NvMNotifyJobFinished");
            return project;
        }

        [Fact]
        public void GenerateNvmComponentImportsTheTemplateMapsTheMainFunctionAndConnectsTheBlocks()
        {
            var project = ProjectWithThreeNeeds();
            // An absolute path under BswPlugins; ARelativeTemplateNameIsFoundUnderBswPlugins
            // passes the bare file name instead.
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BswPlugins", "Templates.NvM.arxml");

            var module = project.GenerateComponent(0.01, template);

            Assert.Equal("NvMSwc", module.NvmCommon.NvmRteBswCompName);
            Assert.Equal("/System/HardwareTopology/Ecu/EcuConfiguration/EcuSWComposition/NvMSwc/NvMSwc_InternalBehavior/NvMSwc_Implementation", ((Module)module).ImplementationRef);
            // One synchronization is expected here, and none when the ECU sits outside the
            // hardware topology.
            Assert.Equal(1, project.System.Synchronizations);
            var task = project.EcuConfiguration.Tasks.Elements.Single();
            // The period of 0.01 becomes the task's sample time; a period of 0 maps no task at
            // all.
            Assert.Equal(("NvM_MainFunctionTask", 0.01, "NvM_MainFunction"), (task.Name, task.SampleTime, task.Runnables.Single().Name));
            // BSW port names are PS, PAdmin or PN followed by the block id; application ports are
            // need name, underscore, interface kind. They are listed block by block, in the order
            // service, administration, notification.
            Assert.Equal(
                new[] { "PS2-Counter_NvMService", "PAdmin2-Counter_NvMAdministration", "PN2-Counter_NvMNotifyJobFinished", "PS3-Calibration_NvMService", "PAdmin3-Calibration_NvMAdministration", "PS4-Log_NvMService", "PN4-Log_NvMNotifyJobFinished" },
                project.Connections());
            // Each warning names the kind of port that is missing, the need twice and the
            // component.
            Assert.Equal(new[] { "callback,Calibration,Calibration,SwcA", "admin,Log,Log,SwcB" }, Logged<NoServiceNeedPortsWarningMessage>());
        }

        [Fact]
        public void AConfigurationOutsideAHardwareTopologyIsStillConnected()
        {
            var project = ProjectWithThreeNeeds();
            // The ECU instance is moved from the hardware topology to a new EcuInstanceValues
            // under the system's parent.
            var ecu = (EcuInstanceValue)((EcuConfigurations)project.EcuConfiguration.Parent).Parent;
            project.System.HardwareTopology.EcuInstances.Remove(ecu);
            new EcuInstanceValues(project.System.Parent).Add(ecu);

            project.GenerateComponent(0.01);

            Assert.Equal(0, project.System.Synchronizations);
            Assert.Equal(7, project.Connections().Count());
        }

        /// <summary>
        /// Each call lacks a different input: the module, the configuration, the template file name
        /// and then an existing template file. The log keeps their four messages in that order.
        /// </summary>
        [Fact]
        public void MissingInputsAreReported()
        {
            var project = ProjectWithThreeNeeds();
            var module = project.GenerateConfig();
            project.NvmConfiguration.Apply(module);
            Log.Clear();

            // Only a missing module gives null; the other calls hand back the module they were
            // given.
            Assert.Null(NvmGenerator.GenerateNvmComponent(null, project.NvmConfiguration, TemplateImporter.ImportTemplate, PluginMessageMode.Test, null));
            Assert.Same(module, NvmGenerator.GenerateNvmComponent(module, null, TemplateImporter.ImportTemplate, PluginMessageMode.Test, null));
            Assert.Same(module, NvmGenerator.GenerateNvmComponent(module, project.NvmConfiguration, TemplateImporter.ImportTemplate, PluginMessageMode.Test, new Dictionary<string, string>()));
            Assert.Same(module, NvmGenerator.GenerateNvmComponent(module, project.NvmConfiguration, TemplateImporter.ImportTemplate, PluginMessageMode.Test, new Dictionary<string, string> { { "TemplateFileName", "Missing.arxml" } }));

            Assert.Equal(new[] { typeof(NoNvmModuleErrorMessage), typeof(NvmNotSelectedErrorMessage), typeof(MissingBswPluginTemplateFilenameErrorMessage), typeof(BswPluginTemplateFileNotExistErrorMessage) }, Log.Select(m => m.GetType()));
            Assert.Equal("Missing.arxml", Log.Last().Parameters.Single());
            // None of the failed calls may leave an NvMSwc component behind.
            Assert.Empty(project.EcuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Elements.Where(swc => swc.Name == "NvMSwc"));
        }

        [Fact]
        public void ARelativeTemplateNameIsFoundUnderBswPlugins()
        {
            var project = ProjectWithThreeNeeds();

            var module = project.GenerateComponent(0.01, "Templates.NvM.arxml");

            Assert.Equal("NvMSwc", module.NvmCommon.NvmRteBswCompName);
            Assert.Equal(7, project.Connections().Count());
        }

        [Fact]
        public void ABlockWhoseNeedWasDeletedIsReportedAndTheNextBlocksAreConnected()
        {
            var project = ProjectWithThreeNeeds();
            // The selected behavior of the first component is SwcA's, which holds Counter.
            var behavior = (InternalBehaviorValue)project.EcuConfiguration.GetSelectedInternalBehavior(project.EcuConfiguration.GetAllSoftwareComponents().First());

            // Counter is removed after the configuration is generated but before the component is,
            // so block 2 points to a need that no longer exists.
            project.GenerateComponent(0.01, beforeComponent: module => behavior.ServiceNeeds.Remove(behavior.ServiceNeeds.Item("Counter")));

            Assert.Equal(new[] { "Counter" }, Logged<ServiceNeedDeletedWarningMessage>());
            // Only block 2's connections are missing; blocks 3 and 4 are still connected.
            Assert.Equal(new[] { "PS3-Calibration_NvMService", "PAdmin3-Calibration_NvMAdministration", "PS4-Log_NvMService", "PN4-Log_NvMNotifyJobFinished" }, project.Connections());
        }

        [Fact]
        public void ANeedWithoutPortsIsReportedForEachKind()
        {
            var project = new EcuProject();
            project.AddNeed(project.AddSwc("Swc"), "Bare", 1);

            project.GenerateComponent(0.01);

            // A need without ports gets one warning per kind, in the order service,
            // administration, callback.
            Assert.Equal(new[] { "service,Bare,Bare,Swc", "admin,Bare,Bare,Swc", "callback,Bare,Bare,Swc" }, Logged<NoServiceNeedPortsWarningMessage>());
            Assert.Empty(project.Connections());
        }

        [Fact]
        public void APeriodOfZeroMapsNoTask()
        {
            var project = ProjectWithThreeNeeds();

            project.GenerateComponent(0);

            Assert.Empty(project.EcuConfiguration.Tasks.Elements);
            Assert.Equal(7, project.Connections().Count());
        }
    }
}
