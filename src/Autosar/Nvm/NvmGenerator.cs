/*
 * Builds the NvM software component for an ECU configuration: it checks its inputs, imports a
 * template through a caller-supplied delegate, then wires the imported NvM component into the ECU.
 * GenerateNvmComponent stores the module, its configuration and the delegate in static fields, and
 * InitializeAutomationVars derives the ECU configuration, application root, ECU composition and
 * system from the configuration's parent chain. ImportTemplate reads all of these fields, so it is
 * only valid after that setup; each call overwrites the shared state. After the import it sets the
 * module's component name and implementation reference, maps the main function to a task, and
 * connects the service, admin and callback ports of each block to the application component that
 * needs them. Problems are reported through MessageWrapper, and the run either stops or goes on to
 * the next step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Libraries.BSWPluginBase.Automation;
using torneTec.SystemDesk.Plugins.BasicSw.Messages;

namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    /// <summary>
    /// This class offers a method to generate the swc of the NvM module
    /// </summary>
    public class NvmGenerator
    {

        /// <summary>
        /// This dictionary provides table for interface type text
        /// </summary>
        private static readonly Dictionary<EnumNvInterfaceType, string> interfaceTypeTable = new Dictionary<EnumNvInterfaceType, string>
                                                                                                 {
                                                                                                     { EnumNvInterfaceType.NvMService, "service" },
                                                                                                     { EnumNvInterfaceType.NvMAdministration, "admin" },
                                                                                                     { EnumNvInterfaceType.NvMNotifyJobFinished, "callback" },
                                                                                                     { EnumNvInterfaceType.NvMNotifyInitBlock, string.Empty },
                                                                                                 };

        /// <summary>
        /// BSW Plugin Dir in the aplication directory
        /// </summary>
        private const string bswPluginDir = "BswPlugins"; 

        /// <summary>
        /// Gets or sets nvM module
        /// </summary>
        private static INvM nvmModule;

        /// <summary>
        /// Import Template Delegate
        /// </summary>
        private static ImportTemplateDelegate importTemplateDelegate;

        /// <summary>
        /// Gets or sets systemDesk
        /// </summary>
        private static IApplication systemDesk;

        /// <summary>
        /// Gets or sets nvM module configuration
        /// </summary>
        private static IModuleConfiguration nvmModuleConfiguration;

        /// <summary>
        /// Gets or sets ecuconfiguration
        /// </summary>
        private static IEcuConfiguration aEcuConfiguration;

        /// <summary>
        /// Gets or sets ecuSWComposition
        /// </summary>
        private static IEcuSoftwareComposition aEcuSWComposition;

        /// <summary>
        /// Gets or sets arSystem
        /// </summary>
        private static IArSystem arSystem;

        /// <summary>
        /// This method generates the swc for the NvM module
        /// </summary>
        /// <param name="module">Nvm Module Configuration</param>
        /// <param name="nvmConfiguration">Module Configuration</param>
        /// <param name="templateDelegate">Import Template Delegate</param>
        /// <param name="pluginMessageMode">If message box should appear</param>
        /// <param name="parameters">Parameter for Batch Plugin</param>
        /// <returns>Nvm Module </returns>
        [System.ComponentModel.Description("Usage: RunBswPluginWithArgs(\"Generate NvM Component\", r\"-t <template path>\")\n           <template path>:   path of the NvM component template file")]
        public static INvM GenerateNvmComponent(INvM module, IModuleConfiguration nvmConfiguration, ImportTemplateDelegate templateDelegate, PluginMessageMode pluginMessageMode, Dictionary<string, string> parameters)
        {
            // Messages are displayed only when the mode equals PluginMessageMode.None; in every
            // other mode they are submitted without a dialog.
            MessageWrapper.Init(pluginMessageMode == PluginMessageMode.None);

            // Without a module there is nothing to return, so this is the only exit that yields
            // null; every later exit hands back the module it was given.
            if (module == null)
            {
                MessageWrapper.Submit(new NoNvmModuleErrorMessage());
                return null;
            }

            if (nvmConfiguration == null)
            {
                MessageWrapper.Submit(new NvmNotSelectedErrorMessage());
                return module;
            }

            // These statics are read by ImportTemplate and ConnectPort, so they have to be set
            // before InitializeAutomationVars and the import run.
            nvmModule = module;
            nvmModuleConfiguration = nvmConfiguration;
            importTemplateDelegate = templateDelegate;

            // Any of the derived fields can end up null if a parent in the chain has another type;
            // the checks below stop the run for the ones the import needs.
            InitializeAutomationVars();

            // Check need instances
            if (systemDesk == null)
            {
                MessageWrapper.Submit(new SystemDeskAppErrorMessage());
                return module;
            }

            if (nvmModuleConfiguration == null)
            {
                MessageWrapper.Submit(new NvmNotSelectedErrorMessage());
                return module;
            }

            // The ECU software composition is where the template's components are looked up after
            // import, so the run stops here without it.
            if (aEcuSWComposition == null)
            {
                MessageWrapper.Submit(new EcuSwcErrorMessage());
                return module;
            }

            ImportTemplate(pluginMessageMode, parameters);

            return module;
        }

        /// <summary>
        /// Initializes variable for automation
        /// </summary>
        private static void InitializeAutomationVars()
        {
            // The configuration's parent is cast directly, so a parent of another type throws
            // here, while the grandparent is tested with as and yields null if it is not an ECU
            // configuration.
            aEcuConfiguration = ((IModuleConfigurations)nvmModuleConfiguration.Parent).Parent as IEcuConfiguration;
            systemDesk = aEcuConfiguration != null ? aEcuConfiguration.Root : null;
            aEcuSWComposition = aEcuConfiguration != null ? aEcuConfiguration.EcuSWComposition : null;
            // The walk goes ECU configuration, its collection, ECU instance value, its collection,
            // hardware topology, and finally the system; a type mismatch at any level leaves
            // arSystem null.
            var ecuInstanceValue = aEcuConfiguration != null ? ((IEcuConfigurations)aEcuConfiguration.Parent).Parent as IEcuInstanceValue : null;
            var hwTopologyValue = ecuInstanceValue != null ? ((IEcuInstanceValues)ecuInstanceValue.Parent).Parent as IHardwareTopologyValue : null;
            arSystem = hwTopologyValue != null ? hwTopologyValue.Parent as IArSystem : null;
        }

        /// <summary>
        /// Imports NvM Template
        /// </summary>
        /// <param name="pluginMessageMode">Plugin message mode</param>
        /// <param name="parameters">Parameter for Batch Plugin</param>
        private static void ImportTemplate(PluginMessageMode pluginMessageMode, Dictionary<string, string> parameters)
        {
            string templateFileName;
            // The template path is read only from the "TemplateFileName" key; a null dictionary
            // and a missing key give the same error.
            if (parameters == null || !parameters.TryGetValue("TemplateFileName", out templateFileName))
            {
                MessageWrapper.Submit(new MissingBswPluginTemplateFilenameErrorMessage(nvmModule));
                return;
            }

            // A relative name is resolved against the application's BswPlugins folder only if the
            // file exists there, e.g. "NvM.arxml" becomes ApplicationRootDir\BswPlugins\NvM.arxml;
            // otherwise it stays as given and is checked relative to the current directory below.
            if (!System.IO.Path.IsPathRooted(templateFileName) && System.IO.File.Exists(System.IO.Path.Combine(systemDesk.ApplicationRootDir, bswPluginDir, templateFileName)))
            {
                templateFileName = System.IO.Path.Combine(systemDesk.ApplicationRootDir, bswPluginDir, templateFileName);
            }

            if (!System.IO.File.Exists(templateFileName))
            {
                MessageWrapper.Submit(new BswPluginTemplateFileNotExistErrorMessage(templateFileName));
                return;
            }

            // The delegate reads the template name from parameters, so the resolved name is handed
            // on there.
            parameters["TemplateFileName"] = templateFileName;
            // The caller's dictionary is changed here, so it holds the resolved path after the
            // call.
            importTemplateDelegate(nvmModuleConfiguration, parameters, pluginMessageMode);

            // The imported component is found by name, compared case-insensitively, and the first
            // match wins; if none is found the method ends without a message and the module is not
            // updated.
            var nvmSwc = aEcuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Elements.FirstOrDefault(swc => swc.Name.Equals("NvMSwc", StringComparison.InvariantCultureIgnoreCase));
            if (nvmSwc == null)
            {
                return;
            }

            // The found name is stored rather than the literal, so the module keeps the casing
            // used in the composition.
            nvmModule.NvmCommon.NvmRteBswCompName = nvmSwc.Name;
            var implementationValue = aEcuConfiguration.GetSelectedImplementation(nvmSwc);
            ((Module)nvmModule).ImplementationRef = AutomationHelper.GetQualifiedName(implementationValue);

            // Synchronize System with Library
            if (arSystem != null)
            {
                arSystem.SynchronizeWithLibrary();
            }

            //// Handle Main Function Mapping
            var mainFunctionPeriodParameter = AutomationHelper.GetParameterValue(nvmModuleConfiguration, "NvmCommon", "NvMMainFunctionPeriod");
            double mainFunctionPeriod;
            // The period is parsed with the current culture and must be greater than zero; e.g.
            // "0.01" maps the main function with a sample time of 0.01, while a missing,
            // unparsable or zero value skips the task mapping.
            if (mainFunctionPeriodParameter != null
                && double.TryParse(mainFunctionPeriodParameter.ValueString, out mainFunctionPeriod)
                && mainFunctionPeriod > 0)
            {
                // The implementation's parent collection is expected to sit under an internal
                // behavior, where the main function runnable is created or reused.
                var internalBehaviorValue = (IInternalBehaviorValue)((IImplementationValues)implementationValue.Parent).Parent;
                var runnableValue = AutomationHelper.CreateOrGetRunnable(internalBehaviorValue, "NvM_MainFunction");
                if (aEcuConfiguration != null && runnableValue != null)
                {
                    var task = AutomationHelper.MapMainFunctionToTask(runnableValue, "NvM_MainFunctionTask", aEcuConfiguration);
                    AutomationHelper.SetTaskSampleTime(task, mainFunctionPeriod);
                }
            }

            //// Create connections for service needs
            using (var bswConnectionHelper = new AutomationBswConnectionHelper(nvmSwc))
            {
                // The helper is disposed once all blocks are processed.
                foreach (INvmBlockDescriptor block in nvmModule.NvmBlockDescriptor)
                {
                    // Identifiers 0 and 1 are never connected; block 2 is the first to get ports,
                    // named PS2, PAdmin2 and PN2.
                    if (block.NvmNvramBlockIdentifier <= 1)
                    {
                        // skip the static block
                        continue;
                    }

                    // A block whose need cannot be found, or has no service need, only produces a
                    // warning.
                    var blockNeed = NvmHelper.FindBlockNeed(nvmModuleConfiguration, block);
                    if (blockNeed == null || blockNeed.ServiceNeed == null)
                    {
                        MessageWrapper.Submit(new ServiceNeedDeletedWarningMessage(block.GetName()));
                        // The warning does not stop the run: the next block is connected.
                        continue;
                    }

                    // The port name is the prefix plus the block identifier, so the template must
                    // provide a matching port for each block; NvMNotifyInitBlock is not connected
                    // here.
                    ConnectPort(bswConnectionHelper, nvmSwc, block, blockNeed, EnumNvInterfaceType.NvMService, "PS" + block.NvmNvramBlockIdentifier);
                    ConnectPort(bswConnectionHelper, nvmSwc, block, blockNeed, EnumNvInterfaceType.NvMAdministration, "PAdmin" + block.NvmNvramBlockIdentifier);
                    ConnectPort(bswConnectionHelper, nvmSwc, block, blockNeed, EnumNvInterfaceType.NvMNotifyJobFinished, "PN" + block.NvmNvramBlockIdentifier);
                }
            }
        }

        /// <summary>
        /// Connects port
        /// </summary>
        /// <param name="connectionHelper">connectionHelper</param>
        /// <param name="nvmSwc">nvmSwc</param>
        /// <param name="block">block</param>
        /// <param name="blockNeed">blockNeed</param>
        /// <param name="interfaceType">interfaceType</param>
        /// <param name="portName">portName</param>
        private static void ConnectPort(AutomationBswConnectionHelper connectionHelper, IAtomicSoftwareComponentValue nvmSwc, INvmBlockDescriptor block, PairAtomicSwcServiceNeed blockNeed, EnumNvInterfaceType interfaceType, string portName)
        {
            EnumNvInterfaceDirection direction;

            // Service and admin ports are looked up among the application's service call ports and
            // callback ports among its callback ports; an empty or null collection gives a warning
            // naming the interface kind from the table.
            if (interfaceType == EnumNvInterfaceType.NvMService || interfaceType == EnumNvInterfaceType.NvMAdministration)
            {
                direction = EnumNvInterfaceDirection.Required;
                if (blockNeed.ServiceNeed.ServiceCallPorts == null || blockNeed.ServiceNeed.ServiceCallPorts.Count <= 0)
                {
                    MessageWrapper.Submit(new NoServiceNeedPortsWarningMessage(interfaceTypeTable[interfaceType], block.GetName(), blockNeed.ServiceNeed.Name, blockNeed.AtomicSWC.Name));
                    return;
                }
            }
            else if (interfaceType == EnumNvInterfaceType.NvMNotifyJobFinished)
            {
                direction = EnumNvInterfaceDirection.Provided;
                if (blockNeed.ServiceNeed.CallBackPorts == null || blockNeed.ServiceNeed.CallBackPorts.Count <= 0)
                {
                    MessageWrapper.Submit(new NoServiceNeedPortsWarningMessage(interfaceTypeTable[interfaceType], block.GetName(), blockNeed.ServiceNeed.Name, blockNeed.AtomicSWC.Name));
                    return;
                }
            }
            else
            {
                // Any other interface type, such as NvMNotifyInitBlock, returns without a message.
                return;
            }

            // A missing NvM port returns silently, unlike a port without a client-server
            // interface, which warns.
            var emitterport = nvmSwc.Ports.Item(portName);
            if (emitterport == null)
            {
                return;
            }

            var emitterClientServerIf = emitterport.Interface as IClientServerInterfaceValue;
            if (emitterClientServerIf == null)
            {
                MessageWrapper.Submit(new NoInterfaceWarningMessage(portName));
                return;
            }

            //// Find the connected Port
            var applicationPort = GetApplicationPort(direction, interfaceType, blockNeed);
            // Null here means no port assignment's interface name contained the interface type
            // name.
            if (applicationPort == null)
            {
                MessageWrapper.Submit(new NoServiceNeedPortsWarningMessage(interfaceTypeTable[interfaceType], block.GetName(), blockNeed.ServiceNeed.Name, blockNeed.AtomicSWC.Name));
                return;
            }

            // An existing connection between the two ports is reused rather than duplicated; null
            // means none could be created.
            var bswConnection = connectionHelper.CreateOrGetBswConnection(emitterport, applicationPort);
            if (bswConnection == null)
            {
                MessageWrapper.Submit(new BswConnectionErrorMessage(portName, blockNeed.AtomicSWC.Name));
            }
        }

        /// <summary>
        /// Gets application port
        /// </summary>
        /// <param name="direction">direction</param>
        /// <param name="nvmInterfaceType">nvmInterfaceType</param>
        /// <param name="blockNeed">blockNeed</param>
        /// <returns>Port Value</returns>
        private static IPortValue GetApplicationPort(EnumNvInterfaceDirection direction, EnumNvInterfaceType nvmInterfaceType, PairAtomicSwcServiceNeed blockNeed)
        {
            // The direction picks which port collection of the service need is searched, matching
            // the choice made in ConnectPort.
            switch (direction)
            {
                case EnumNvInterfaceDirection.Provided:
                    foreach (IRoleBasedProvidedPortAssignmentValue portAssignmentValue in blockNeed.ServiceNeed.CallBackPorts.Elements)
                    {
                        var clientServerIf = portAssignmentValue.ReferencedInterface as IClientServerInterfaceValue;
                        // Matching is a case-insensitive substring test on the enum name, e.g.
                        // NvMService becomes "nvmservice" and matches an interface named
                        // "NvMService_Block5"; the first match in collection order wins.
                        if (clientServerIf != null && clientServerIf.Name.ToLower().Contains(nvmInterfaceType.ToString().ToLower()))
                        {
                            // The application port is taken as the parent of the referenced
                            // interface and cast directly to IPortValue.
                            return (IPortValue)clientServerIf.Parent;
                        }
                    }

                    break;

                case EnumNvInterfaceDirection.Required:
                    foreach (IRoleBasedRequiredPortAssignmentValue portAssignmentValue in blockNeed.ServiceNeed.ServiceCallPorts.Elements)
                    {
                        var clientServerIf = portAssignmentValue.ReferencedInterface as IClientServerInterfaceValue;
                        if (clientServerIf != null && clientServerIf.Name.ToLower().Contains(nvmInterfaceType.ToString().ToLower()))
                        {
                            return (IPortValue)clientServerIf.Parent;
                        }
                    }

                    break;
            }

            // Reached when no interface matches or when the direction is neither Provided nor
            // Required.
            return null;
        }
    }
}
