/*
 * Builds the user-facing messages of the NvM configuration step, and looks up localized strings
 * for its file dialog. Each message class derives from RawMessage and does all its work in its
 * constructor: it fixes the severity, module name, module numbers, message code, dialog format and
 * displayed parameters. All fourteen classes share the module name and both module numbers, and
 * differ only in code (1031 through 1044), severity, dialog style and arguments. The Resources
 * class creates its ResourceManager on first use and reads each string under the current Culture.
 */
using System.Text;
using System.Resources;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Libraries.BSWPluginBase;

using torneTec.SystemDesk.Plugins.BasicSw.Properties;
using torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm;

namespace torneTec.SystemDesk.Plugins.BasicSw.Messages
{
        #region NVMBlockDescriptor		
		/// <summary>
		/// An error that names two ports and is shown in a message box.
		/// </summary>
		public class BswConnectionErrorMessage : RawMessage
        {
            public BswConnectionErrorMessage(string firstPort, string secondPort)
                : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                // 103 and 65 are the same in every message class here, so MessageCode alone tells
                // the messages apart. A new message needs an unused code; the next free one is
                // 1045.
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1031;

                // Every error in this file uses a message box. The info message and most warnings
                // go to the progress view instead.
                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
                //source
                base.AddParameter(firstPort);

                //target
                base.AddParameter(secondPort);
            }
        }


        /// <summary>
        /// The only message with severity SevInfo. Like codes 1033 to 1035, it takes no parameters.
        /// </summary>
        public class SuccessConfigInfoMessage : RawMessage
        {
            public SuccessConfigInfoMessage()
                : base(Severity.SevInfo)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1032;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrNoBoxButProgressView;
            }
        }

        public class NvmNotSelectedErrorMessage : RawMessage
        {
            public NvmNotSelectedErrorMessage()
                : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1033;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
            }
        }

        public class NoNvmModuleErrorMessage : RawMessage
        {
            public NoNvmModuleErrorMessage()
                : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1034;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
            }
        }

        public class SystemDeskAppErrorMessage : RawMessage
        {
            public SystemDeskAppErrorMessage()
                : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1035;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
            }
        }

        public class InvalidTemplateErrorMessage : RawMessage
        {
            public InvalidTemplateErrorMessage(string templateFilename, string url)
                : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1036;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
                // The file name and url go into a single AddParameter call, pairing them the same
                // way MissingBswPluginTemplateFilenameErrorMessage pairs a module name with its
                // link.
                base.AddParameter(templateFilename, url);
            }
        }

        /// <summary>
        /// A warning posed as a yes/no dialog, like CancelConfigWarningMessage. Both take a single
        /// name, and both differ from the other warnings, which only report to the progress view.
        /// </summary>
        public class ExistConfigWarningMessage : RawMessage
        {
            public ExistConfigWarningMessage(string name)
                : base(Severity.SevWarning)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1037;

                // The format's name marks No as the default answer, matching
                // CancelConfigWarningMessage below.
                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrYesNoIsDefaultNo;
                base.AddParameter(name);
            }
        }

        public class CancelConfigWarningMessage : RawMessage
        {
            public CancelConfigWarningMessage(string name)
                : base(Severity.SevWarning)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1038;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrYesNoIsDefaultNo;
                base.AddParameter(name);
            }
        }

        /// <summary>
        /// Warnings 1039, 1040, 1041 and 1044 all use the progress view and carry the names of the
        /// ports, blocks, service needs or components involved.
        /// </summary>
        public class NoInterfaceWarningMessage : RawMessage
        {
            public NoInterfaceWarningMessage(string portName)
                : base(Severity.SevWarning)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1039;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrNoBoxButProgressView;
                base.AddParameter(portName);
            }
        }

        public class NoServiceNeedsWarningMessage : RawMessage
        {
            public NoServiceNeedsWarningMessage(string portKind, string blockName)
                : base(Severity.SevWarning)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1040;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrNoBoxButProgressView;
                base.AddParameter(portKind);
                base.AddParameter(blockName);
            }
        }

        public class NoServiceNeedPortsWarningMessage : RawMessage
        {
            /// <summary>
            /// Takes four parameters, added in this order: port kind, block, service need,
            /// component.
            /// </summary>
            public NoServiceNeedPortsWarningMessage(string portKind, string nameBlock, string nameServiceNeed, string nameComponent)
                : base(Severity.SevWarning)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1041;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrNoBoxButProgressView;
                base.AddParameter(portKind);
                base.AddParameter(nameBlock);
                base.AddParameter(nameServiceNeed);
                base.AddParameter(nameComponent);
            }
        }

        /// <summary>
        /// The only message whose constructor takes the NvM module object itself rather than
        /// strings.
        /// </summary>
        public class MissingBswPluginTemplateFilenameErrorMessage : RawMessage
        {
            /// <summary>
            /// The module is dereferenced for its name and for the link, so nvmModule must not be
            /// null.
            /// </summary>
            public MissingBswPluginTemplateFilenameErrorMessage(INvM nvmModule)
                : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1042;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
                // The name is paired with a link generated from the module, so the message can point
                // back to that NvM module.
                base.AddParameter(nvmModule.GetName(), MessageLinkHelper.GenerateMessageLink(nvmModule));
            }
        }

        /// <summary>
        /// Takes just the file name, without the url that InvalidTemplateErrorMessage pairs with
        /// it.
        /// </summary>
        public class BswPluginTemplateFileNotExistErrorMessage : RawMessage
        {
            public BswPluginTemplateFileNotExistErrorMessage(string templateFilename)
            : base(Severity.SevError)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1043;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrMessageBox;
                base.AddParameter(templateFilename);
            }
        }

        public class ServiceNeedDeletedWarningMessage : RawMessage
        {
            public ServiceNeedDeletedWarningMessage(string blockName)
                : base(Severity.SevWarning)
            {
                base.ModuleName = "NvmConfig";
                base.MainModuleNumber = 103;
                base.SubModuleNumber = 65;
                base.MessageCode = 1044;

                base.DialogFormat = torneTec.SystemDesk.Core.DialogFormat.DfrNoBoxButProgressView;
                base.AddParameter(blockName);
            }
        }
        #endregion				
}

namespace torneTec.SystemDesk.Plugins.BasicSw.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        /// <summary>
        /// Null until ResourceManager is first read. After that, the same instance serves every
        /// lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null unless Culture is set. While it is null, GetString uses the current thread's UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name has to match the embedded resource name in this assembly, or
                    // lookups fail.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("torneTec.SystemDesk.Plugins.BasicSw.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to @&quot;Autosar component description file (*.arxml)|*.arxml|All Files (*.*)|*.*&quot;.
        /// </summary>
        internal static string AutosarFileFilter {
            get {
                // GetString returns null when the key is absent from the resources for the culture
                // and all its fallbacks.
                return ResourceManager.GetString("AutosarFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Autosar Component Description File.
        /// </summary>
        internal static string CaptionImportSwcDialog {
            get {
                // Same lookup as AutosarFileFilter under another key. The two strings give a
                // file-open dialog its caption and its filter.
                return ResourceManager.GetString("CaptionImportSwcDialog", resourceCulture);
            }
        }
    }
}
