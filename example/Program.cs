// Plays the host's part on the stand-in in stubs/: builds a small ECU project, runs the plug-in's
// two commands as the host does and prints what they made.
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm;

    public static class Program
    {
        /// <summary>
        /// Returns 2 when the -t option or its path is missing, and 0 after both commands ran. The
        /// commands must run in this order because the second one is given the module that the
        /// first returned.
        /// </summary>
        public static int Main(string[] args)
        {
            // RunBswPluginWithArgs("Generate NvM Component", r"-t <template path>") hands the path on as TemplateFileName.
            int t = Array.IndexOf(args, "-t");
            // The second test catches a trailing -t with nothing after it: for args {"-t"}, t is 0
            // and Length is 1, so t + 1 >= 1 and the usage text is printed.
            if (t < 0 || t + 1 >= args.Length)
            {
                Console.WriteLine("Usage: Example.exe -t <template path>");
                return 2;
            }

            // The model is built top down: system under the application, then topology, ECU
            // instance, ECU configuration and the NvM module configuration. The result of each Add
            // is the parent of the next level.
            var system = new ArSystem("System", new Application("NvmExample", AppDomain.CurrentDomain.BaseDirectory));
            var ecu = system.HardwareTopology.EcuInstances.Add(new EcuInstanceValue("Ecu1"));
            var ecuConfiguration = ecu.EcuConfigurations.Add(new EcuConfiguration("Ecu1Configuration"));
            var nvmConfiguration = ecuConfiguration.ModuleConfigurations.Add(new ModuleConfiguration("NvM", "/torneTec_Sim/NvM"));

            // The two components get different needs. SeatControl gets SeatPosition (one data set,
            // callback ports, a mirror block, a reliability) and SeatProfiles (four data sets, a
            // default block, Medium priority). Odometer gets Mileage (one data set, Low priority).
            // The generated block descriptors should therefore differ in these settings.
            var seat = AddSwc(ecuConfiguration, "SeatControl");
            var position = AddNeed(seat, "SeatPosition", 1, "NvMService", "NvMAdministration", "NvMNotifyJobFinished", "NvMNotifyInitBlock");
            position.MirrorBlock = new PerInstanceMemoryValue("SeatPositionRam");
            position.Reliability = NvBlockNeedsReliability.Hight;
            var profiles = AddNeed(seat, "SeatProfiles", 4, "NvMService", "NvMAdministration");
            profiles.DefaultBlock = new IBCalPrmValue("SeatProfilesRom");
            profiles.WritingPriority = NvBlockNeedsWritingPriority.Medium;
            var counter = AddNeed(AddSwc(ecuConfiguration, "Odometer"), "Mileage", 1, "NvMService");
            counter.WritingPriority = NvBlockNeedsWritingPriority.Low;

            Console.WriteLine("== Generate NvM Configuration");
            // Test mode is passed to both commands. The message log is printed and emptied after
            // each one, so each listing holds only that command's messages.
            var module = NvmConfig.GenerateConfig(nvmConfiguration, PluginMessageMode.Test);
            // The common container and each block descriptor are printed through their interface
            // types. Only the properties that those interfaces declare appear.
            Print("NvmCommon", module.NvmCommon, typeof(INvmCommon));
            foreach (var block in module.NvmBlockDescriptor)
            {
                Print("NvmBlockDescriptor " + block.GetName(), block, typeof(INvmBlockDescriptor));
            }

            module.CustomStringAttributes.ForEach(attribute => Console.WriteLine($"{attribute.Name} = {attribute.AttributeValue}"));
            PrintLog();

            // The host applies the module to its configuration; the user then sets the main function period in the editor.
            nvmConfiguration.Apply(module);
            // The period is written to the same module object that Apply was given, before the
            // component is generated from it.
            module.NvmCommon.NvMMainFunctionPeriod = 0.01;

            Console.WriteLine("== Generate NvM Component");
            // TemplateFileName is the only parameter handed on. It takes the argument after -t.
            var parameters = new Dictionary<string, string> { { "TemplateFileName", args[t + 1] } };
            // TemplateImporter.ImportTemplate is passed as the import delegate. The module that
            // comes back replaces the local one for the printouts below.
            module = NvmGenerator.GenerateNvmComponent(module, nvmConfiguration, TemplateImporter.ImportTemplate, PluginMessageMode.Test, parameters);
            Console.WriteLine("NvM component: " + module.NvmCommon.NvmRteBswCompName);
            // The cast to Module is needed because ImplementationRef is a member of that class,
            // not of the module's interface.
            Console.WriteLine("Implementation: " + ((Module)module).ImplementationRef);
            foreach (var task in ecuConfiguration.Tasks.Elements)
            {
                Console.WriteLine($"Task {task.Name}: sample time {task.SampleTime} s, runnables {string.Join(", ", task.Runnables.Select(r => r.Name))}");
            }

            foreach (var connection in ecuConfiguration.EcuSWComposition.Connections.Elements)
            {
                // The BSW side is labelled NvMSwc as fixed text. The application side's component
                // name comes from walking up the port's parents with Ancestor until a component is
                // reached.
                Console.WriteLine($"Connection NvMSwc/{connection.BswPort.Name} - {((Value)connection.ApplicationPort).Ancestor<IAtomicSoftwareComponentValue>().Name}/{connection.ApplicationPort.Name}");
            }

            PrintLog();
            return 0;
        }

        /// <summary>
        /// Returns the new component's one internal behaviour, named after it (for example
        /// SeatControl_InternalBehavior). AddNeed places its needs and ports under that behaviour
        /// and component.
        /// </summary>
        public static InternalBehaviorValue AddSwc(EcuConfiguration ecuConfiguration, string name)
        {
            var swc = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add(new AtomicSoftwareComponentValue(name));
            return swc.InternalBehaviors.Add(new InternalBehaviorValue(name + "_InternalBehavior"));
        }

        /// <summary>A need with a port for each interface: NvMNotify* ones are provided callback ports, the others required service ports.</summary>
        public static SwcNvBlockNeedValue AddNeed(InternalBehaviorValue behavior, string name, int dataSets, params string[] interfaces)
        {
            // Operations per interface kind. A kind that is not a key here throws
            // KeyNotFoundException at operations[kind] below.
            var operations = new Dictionary<string, string[]>
            {
                { "NvMService", new[] { "GetErrorStatus", "ReadBlock", "WriteBlock" } },
                { "NvMAdministration", new[] { "SetBlockProtection" } },
                { "NvMNotifyJobFinished", new[] { "JobFinished" } },
                { "NvMNotifyInitBlock", new[] { "InitBlock" } },
            };
            // The component is looked up from the behaviour's parents, so the behaviour must
            // already lie under a component, as AddSwc arranges.
            var swc = behavior.Ancestor<AtomicSoftwareComponentValue>();
            // Every need starts with block size 16 and High priority. Callers overwrite the
            // priority afterwards, for example Medium for SeatProfiles and Low for Mileage.
            var need = behavior.ServiceNeeds.Add(new SwcNvBlockNeedValue(name) { NumberDataSets = dataSets, BlockSize = 16, WritingPriority = NvBlockNeedsWritingPriority.High });
            foreach (string kind in interfaces)
            {
                // Names come from the need and the kind: need SeatPosition with kind NvMService
                // gives port SeatPosition_NvMService and interface NvMService_SeatPosition, with
                // operations GetErrorStatus, ReadBlock and WriteBlock.
                var port = swc.Ports.Add(new PortValue(name + "_" + kind, new ClientServerInterfaceValue(kind + "_" + name, operations[kind])));
                // The kind doubles as the role name. The assignment refers to the port's
                // interface, not to the port.
                var assignment = new PortAssignmentValue(kind, port.Interface);
                if (kind.StartsWith("NvMNotify"))
                {
                    need.CallBackPorts.Add(assignment);
                }
                else
                {
                    need.ServiceCallPorts.Add(assignment);
                }
            }

            return need;
        }

        private static void Print(string title, object container, Type type)
        {
            Console.WriteLine(title);
            // GetProperties on an interface type returns only the properties that interface itself
            // declares, not those of interfaces it inherits.
            foreach (var property in type.GetProperties())
            {
                Console.WriteLine($"  {property.Name} = {property.GetValue(container)}");
            }
        }

        private static void PrintLog()
        {
            Console.WriteLine("Message log:");
            MessageLog.Messages.ForEach(message => Console.WriteLine("  " + message));
            // Clearing the log here keeps the next call from printing messages that were already
            // shown.
            MessageLog.Messages.Clear();
        }
    }
}
