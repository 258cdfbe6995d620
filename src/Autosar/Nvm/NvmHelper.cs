using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using torneTec.SystemDesk.Components.AutomationFacade;


namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    /// <summary>
    /// Helper class with useful methods.
    /// </summary>
    internal static class NvmHelper
    {
        /// <summary>
        /// The name of the template file.
        /// </summary>
        private const string TEMPLATE_FILENAME = "Templates.NvM.arxml";

        private static readonly Dictionary<string, List<string>> requiredInterfaceOperations;

        private static readonly List<string> AsyncSingleBlockRequests;

        static NvmHelper()
        {
            requiredInterfaceOperations = new Dictionary<string, List<string>>()
            {
                { EnumNvInterfaceType.NvMService.ToString(),        new List<string> { "GetErrorStatus"   }},
                { EnumNvInterfaceType.NvMNotifyJobFinished.ToString(),        new List<string> { "JobFinished"      }},
                { EnumNvInterfaceType.NvMNotifyInitBlock.ToString(),        new List<string> { "InitBlock"        }},
                { EnumNvInterfaceType.NvMAdministration.ToString(),        new List<string> { "SetBlockProtection" }},
            };

            AsyncSingleBlockRequests = new List<string>
            {
                {"NvM_ReadBlock"          },
                {"NvM_WriteBlock"         },
                {"NvM_RestoreBlockDefaults"},
                {"NvM_EraseNvBlock"       },
                {"NvM_InvalidateNvBlock"  },
                {"NvM_CancelWriteAll"     }
            };
        }

        /// <summary>
        /// Returns mapped ServiceNeeds for the specific ecu.
        /// </summary>
        /// <param name="nvmConfiguration">sytem module configuration for NVM</param>
        /// <returns>List of all mapped needs.</returns>
        internal static List<PairAtomicSwcServiceNeed> GetEcuMappedBlockNeeds(IModuleConfiguration nvmConfiguration)
        {
            List<PairAtomicSwcServiceNeed> mappedServiceNeeds = new List<PairAtomicSwcServiceNeed>();

            // This assumes the module configuration sits directly in an IModuleConfigurations,
            // whose parent is the IEcuConfiguration. If the hierarchy is different, the casts
            // throw InvalidCastException.
            IEcuConfiguration ec = (IEcuConfiguration) ((IModuleConfigurations)nvmConfiguration.Parent).Parent;
            foreach (IAtomicSoftwareComponentValue atomicSWC in ec.GetAllSoftwareComponents())
            {
                // Components with no selected internal behavior add nothing to the list.
                IInternalBehaviorValue internalBehavior = ec.GetSelectedInternalBehavior(atomicSWC);
                if (internalBehavior != null)
                {
                    // Only NV block needs are collected; other service need kinds in the behavior
                    // are ignored.
                    mappedServiceNeeds.AddRange(
                        from serviceNeed in internalBehavior.ServiceNeeds.Elements.OfType<ISwcNvBlockNeedValue>()
                        select PairAtomicSwcServiceNeed.CreateNew(serviceNeed, atomicSWC));
                }
            }

            return mappedServiceNeeds;
        }

        /// <summary>
        /// Finds a block need with specific name.
        /// </summary>
        /// <param name="moduleConfiguration">Current ECU config for Nvm</param>
        /// <param name="name"><see cref="INvmBlockDescriptor.GetName"/></param>
        /// <returns>Block need which is mapped on the specific need.</returns>
        internal static PairAtomicSwcServiceNeed FindBlockNeed(IModuleConfiguration moduleConfiguration, string name)
        {
            // The full list of mapped needs is rebuilt on every call, so calling this in a loop
            // costs one full ECU scan per lookup.
            foreach (PairAtomicSwcServiceNeed need in GetEcuMappedBlockNeeds(moduleConfiguration))
            {
                string itemInRecreatedList = need.AtomicSWC.Name + "/" + need.ServiceNeed.Name;
                // The key is built as "<SWC name>/<need name>" and compared without regard to
                // case. When several needs produce the same key, the first one in component order
                // is returned.
                if (itemInRecreatedList.ToLower().Equals(name.ToLower(), StringComparison.InvariantCulture))
                {
                    return need;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a block need with specific NvmBlockDescriptor
        /// </summary>
        /// <param name="nvmConfiguration">Current ECU config for Nvm</param>
        /// <param name="block">The block descriptor.</param>
        /// <returns>Block need which is mapped on the block descriptor. NULL if none exists.</returns>
        internal static PairAtomicSwcServiceNeed FindBlockNeed(IModuleConfiguration nvmConfiguration, INvmBlockDescriptor block) 
        {
            if (nvmConfiguration.CustomStringAttributes!=null)
            {
                foreach (ICustomStringAttribute customAttribute in nvmConfiguration.CustomStringAttributes.Elements)
                {
                    // The attribute value is read as
                    // "<swcName>/<needName>;<moduleName>/<blockName>". Index 0 is passed to the
                    // name lookup. Index 1 is compared against this module and block. Values
                    // without a ';' are skipped.
                    string[] customAttributeParams = customAttribute.AttributeValue.Split(';');
                    if (customAttributeParams.Length > 1)
                    {
                        string ourBlockIdentifier = nvmConfiguration.Name + "/" + block.GetName();
                        // This uses culture-sensitive ToLower with no comparison argument. The
                        // first matching attribute wins.
                        if ( ourBlockIdentifier.ToLower().Equals(customAttributeParams[1].ToLower()) )
                        {
                            return FindBlockNeed(nvmConfiguration, customAttributeParams[0]);
                        }
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Gets a specific data type with a specific name.
        /// </summary>
        /// <param name="projectLibrary">The current model library.</param>
        /// <param name="name">Name of data type.</param>
        /// <returns>Return the specific data type. NULL if no type exists.</returns>
        public static IDataType GetDataType(IProjectLibrary projectLibrary, string name)
        {
            // search the data type in each library folder
            foreach (ILibraryFolder folder in projectLibrary.Folders.Elements)
            {
                IDataType dataType = FindDataType(folder, name);
                if (dataType != null)
                {
                    return dataType;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a specific SWC type of a specific package with a specific name.
        /// </summary>
        /// <param name="rootPackage">The root package.</param>
        /// <param name="importFilename">The filename.</param>
        /// <param name="name">Name of SWC-Type.</param>
        /// <returns>Return the specific SWC type. NULL if no SWC type exists.</returns>
        public static IAtomicSoftwareComponentType GetSoftwareComponentType(IPackage rootPackage, string importFilename, string name)
        {
            if (string.IsNullOrEmpty(importFilename) || string.IsNullOrEmpty(name))
            {
                // no filename and/or name required
                return null;
            }

            // The path is made absolute so it can be compared with each group's AutosarFile. A
            // relative name is resolved against the current working directory.
            string importFile = Path.GetFullPath(importFilename);
            foreach (IPackage package in rootPackage.Packages.Elements)
            {
                IAtomicSoftwareComponentType result = FindSoftwareComponentType(package, importFile, name);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a specific SWC type of a specfic package with a specific name.
        /// </summary>
        /// <param name="package">The package where we "search" in.</param>
        /// <param name="importFilename">The arxml filename.</param>
        /// <param name="name">The name of the SWC type.</param>
        /// <returns>Return the specific SWC type. NULL if no SWC type exists.</returns>
        private static IAtomicSoftwareComponentType FindSoftwareComponentType(IPackage package, string importFilename, string name)
        {
            // The file path is compared case-insensitively, but the element name below is compared
            // case-sensitively.
            IPackageGroup packageGroup = package.Groups.Elements.FirstOrDefault(g => importFilename.Equals(g.AutosarFile, StringComparison.InvariantCultureIgnoreCase));
            if (packageGroup != null)
            {
                IPackageElement packageElement = packageGroup.PackageElements.Elements.FirstOrDefault(e => e.Name.Equals(name, StringComparison.InvariantCulture));
                if (packageElement != null)
                {
                    // An element with the matching name that is not an atomic SWC type does not
                    // end the search; the child packages are still searched.
                    IAtomicSoftwareComponentType swcType = packageElement.AssociatedElement as IAtomicSoftwareComponentType;
                    if (swcType != null)
                    {
                        return swcType;
                    }
                }
            }

            if (package.Packages != null)
            {
                foreach (IPackage childPackage in package.Packages.Elements)
                {
                    IAtomicSoftwareComponentType result = FindSoftwareComponentType(childPackage, importFilename, name);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates the port-defined argument inlcuding association with data type.
        /// </summary>
        /// <param name="internalBehavior">The internal behavior value</param>
        /// <param name="csInterface">The client-server interface value</param>
        /// <param name="dataType">The data type</param>
        /// <param name="argumentName">The name of the argument</param>
        /// <param name="constant">The constant value</param>
        /// <returns>A new created argument.</returns>
        public static IDataTypeAssociatedConstantValue CreatePortDefinedArgument(IInternalBehaviorValue internalBehavior, IClientServerInterfaceValue csInterface, IDataType dataType, string argumentName, long constant)
        {
            // With no data type, nothing is created and the behavior is left unchanged.
            if (dataType == null)
            {
                return null;
            }

            // An existing argument list for this interface is reused, otherwise a new one is
            // added, so one behavior keeps at most one list per interface created here. Each call
            // adds a new argument, so calling again with the same name adds a duplicate.
            IPortArgumentListValue portArguments = internalBehavior.PortArgumentLists.Elements.FirstOrDefault(p => p.Interface == csInterface)
                ?? internalBehavior.PortArgumentLists.Add(csInterface);

            IDataTypeAssociatedConstantValue argument = portArguments.Arguments.Add(argumentName);
            argument.AddDataType(dataType);
            // The long goes through its culture-formatted string and back to double. Values beyond
            // 2^53 lose precision. Example: 9007199254740993 becomes 9007199254740992.
            argument.Constant = double.Parse(constant.ToString());

            return argument;    // return the new created argument for usage outside
        }

        /// <summary>
        /// Checks if a requested Operation is a Asynchron call the sigle request.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="operationName">Name of Operation or service port</param>
        /// <returns>True if the operation is an asynchronous single block request.</returns>
        internal static bool ExistAsynSingleBlockRequest(PairAtomicSwcServiceNeed block, string operationName)
        {
            // The listed requests are NvM_ symbols; only a whole name matches, with or without the
            // prefix, so a partial or empty name does not. The block argument is not used.
            return AsyncSingleBlockRequests.Any(asynRequest => asynRequest == operationName || asynRequest == "NvM_" + operationName);
        }

        /// <summary>
        /// Finds the specific require port assignment ship with specific interface.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="interfaceKind">Kind of nvm interface.</param>
        /// <returns>Found interface, if exists. Else returns NULL.</returns>
        internal static IClientServerInterfaceType FindNvRequiredInterface(PairAtomicSwcServiceNeed block, EnumNvInterfaceType interfaceKind)
        {
            // A missing need gives null rather than an exception, so callers can pass the result
            // of FindBlockNeed directly.
            if (block == null)
            {
                return null;
            }

            foreach (IRoleBasedRequiredPortAssignmentValue portAssignment in block.ServiceNeed.ServiceCallPorts.Elements)
            {
                IClientServerInterfaceType result = FindNvInterface(portAssignment, interfaceKind);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the specific provided port assignment ship with specific interface.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="interfaceKind">Kind of nvm interface.</param>
        /// <returns>Found interface, if exists. Else returns NULL.</returns>
        internal static IClientServerInterfaceType FindNvProvidedInterface(PairAtomicSwcServiceNeed block, EnumNvInterfaceType interfaceKind)
        {
            // Callbacks are searched in the provided call-back ports, while requests are searched
            // in the required service-call ports.
            if (block == null)
            {
                return null;
            }

            foreach (IRoleBasedProvidedPortAssignmentValue portAssignment in block.ServiceNeed.CallBackPorts.Elements)
            {
                IClientServerInterfaceType result = FindNvInterface(portAssignment, interfaceKind);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the specific nvm interface.
        /// </summary>
        /// <param name="portAssignment">The port assignment (required or provided).</param>
        /// <param name="interfaceKind">Kind of nvm interface.</param>
        /// <returns>Found interface, if exists. Else returns NULL.</returns>
        private static IClientServerInterfaceType FindNvInterface(object portAssignment, EnumNvInterfaceType interfaceKind)
        {
            if (portAssignment == null)
            {
                return null;
            }

            IClientServerInterfaceValue csInterface = null;
            // Any other object type, or a port whose interface is not client-server, yields null.
            if (portAssignment is IRoleBasedRequiredPortAssignmentValue)
            {
                csInterface = ((IRoleBasedRequiredPortAssignmentValue)portAssignment).ReferencedInterface as IClientServerInterfaceValue;
            }
            else if (portAssignment is IRoleBasedProvidedPortAssignmentValue)
            {
                csInterface = ((IRoleBasedProvidedPortAssignmentValue)portAssignment).ReferencedInterface as IClientServerInterfaceValue;
            }
            if (csInterface != null)
            {
                // The count has to equal the number of required names exactly. An interface with
                // two operations matching one required name gives 2 against 1 and is rejected.
                int requiredOperationsFound = 0; // we need to ensure that exactly all operations for a required/provided interface are present
                List<string> requiredInterfaceOps;

                // Interface kinds without an entry in the table never match, so adding a kind to
                // EnumNvInterfaceType also needs a table entry.
                if (requiredInterfaceOperations.TryGetValue(interfaceKind.ToString(), out requiredInterfaceOps) && (requiredInterfaceOps != null))
                {
                    foreach (IOperationValue existingInterfaceOps in csInterface.Operations.Elements)
                    {
                        foreach (string item in requiredInterfaceOps)
                        {
                            if (existingInterfaceOps.Name.Contains(item))
                            {
                                // the corresponding operation was found in the interface
                                requiredOperationsFound++;
                            }
                        }
                    }
                    // the found interface needs to have exactly all operations and it must have the correct type (more than one interface can have the same operations but only have different meta info)
                    if (requiredOperationsFound.Equals(requiredInterfaceOps.Count) && (csInterface.LibraryElementLink != null))
                    {
                        return csInterface.LibraryElementLink;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a specific ATOMIC-SWC-type with a specific name.
        /// </summary>
        /// <param name="libraryFolder">The current library folder.</param>
        /// <param name="name">The name of the SWC type.</param>
        /// <returns>Return the specific SWC type. NULL if no SWC type exists.</returns>
        private static IAtomicSoftwareComponentType FindSoftwareComponentType(ILibraryFolder libraryFolder, string name)
        {
            if (libraryFolder == null)
            {
                return null;
            }

            // first check own swc types
            foreach (IAtomicSoftwareComponentType swcType in libraryFolder.AtomicSoftwareComponents.Elements)
            {
                // Folder-local types are checked before child folders, so the shallowest match
                // wins, and within one level the first in element order.
                if (swcType.Name.ToLower().Equals(name.ToLower()))
                {
                    return swcType;
                }
            }

            // then recursive through the child folders
            if (libraryFolder.Folders != null)
            {
                foreach (ILibraryFolder folder in libraryFolder.Folders.Elements)
                {
                    IAtomicSoftwareComponentType result = FindSoftwareComponentType(folder, name);
                    if (result != null)
                    {
                        // the SWC type was found
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds a specific data type with a specific name.
        /// </summary>
        /// <param name="libraryFolder">The current library folder.</param>
        /// <param name="name">The name of the data type.</param>
        /// <returns>Return the specific data type. NULL if no data type exists.</returns>
        private static IDataType FindDataType(ILibraryFolder libraryFolder, string name)
        {
            if (libraryFolder == null)
            {
                return null;
            }

            // first check own data types
            foreach (IDataType dataType in libraryFolder.DataTypes.Elements)
            {
                // Same order as the SWC search: own types first, then depth-first through child
                // folders. The comparison ignores case.
                if (dataType.Name.ToLower().Equals(name.ToLower()))
                {
                    return dataType;
                }
            }

            // then recursive through the child folders
            if (libraryFolder.Folders != null)
            {
                foreach (ILibraryFolder folder in libraryFolder.Folders.Elements)
                {
                    IDataType result = FindDataType(folder, name);
                    if (result != null)
                    {
                        // the data type was found
                        return result;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the directory of the NVM plugin.
        /// </summary>
        public static string NvMPluginDir
        {
            get
            {
                // The result is the folder holding the plugin assembly, for example "C:\x".
                return Path.GetDirectoryName(new Uri(typeof(NvmHelper).Assembly.EscapedCodeBase).LocalPath);
            }
        }
    }
}
