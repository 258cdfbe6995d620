using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Plugins.BasicSw.Messages
{
    /// <summary>
    ///  Message that will be logged when the generate process started.
    /// </summary>
    public class StartGenerateConfigInfoMessage : RawMessage
    {
        public StartGenerateConfigInfoMessage()
            : base(Severity.Info)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1000;
            DialogFormat = DialogFormat.Log;
        }
    }

    /// <summary>
    ///  Message that will be logged when the generate process finished.
    /// </summary>
    public class StopGenerateConfigInfoMessage : RawMessage
    {
        public StopGenerateConfigInfoMessage()
            : base(Severity.Info)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1001;
            DialogFormat = DialogFormat.Log;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class ModuleImportErrorMessage : RawMessage
    {
        public ModuleImportErrorMessage(string moduleName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1010;
            DialogFormat = DialogFormat.Show;
            AddParameter(moduleName);
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the export process.
    /// </summary>
    public class ModuleExportErrorMessage : RawMessage
    {
        public ModuleExportErrorMessage(string moduleName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1011;
            DialogFormat = DialogFormat.Show;
            AddParameter(moduleName);
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class ConfigNvmCommonErrorMessage : RawMessage
    {
        public ConfigNvmCommonErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1012;
            DialogFormat = DialogFormat.Show;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class ReservedBlockDescriptor0ErrorMessage : RawMessage
    {
        public ReservedBlockDescriptor0ErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1013;
            DialogFormat = DialogFormat.Show;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class ReservedBlockDescriptor1ErrorMessage : RawMessage
    {
        public ReservedBlockDescriptor1ErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1014;
            DialogFormat = DialogFormat.Show;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class BlockDescriptorErrorMessage : RawMessage
    {
        public BlockDescriptorErrorMessage(string blockName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1015;
            DialogFormat = DialogFormat.Show;
            AddParameter(blockName);
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class AfterConfigErrorMessage : RawMessage
    {
        public AfterConfigErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1016;
            DialogFormat = DialogFormat.Show;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown.
    /// </summary>
    public class EcuSwcErrorMessage : RawMessage
    {
        public EcuSwcErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1017;
            DialogFormat = DialogFormat.Show;
        }
    }

    /// <summary>
    ///  Message that will be logged when the generate process started.
    /// </summary>
    public class StartGenerateSwcInfoMessage : RawMessage
    {
        public StartGenerateSwcInfoMessage()
            : base(Severity.Info)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1018;
            DialogFormat = DialogFormat.Log;
        }
    }

    /// <summary>
    ///  Message that will be logged when the generate process finished.
    /// </summary>
    public class StopGenerateSwcInfoMessage : RawMessage
    {
        public StopGenerateSwcInfoMessage()
            : base(Severity.Info)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1019;
            DialogFormat = DialogFormat.Log;
        }
    }

    /// <summary>
    ///  Message that will be logged when import Swc.
    /// </summary>
    public class ImportSwcInfoMessage : RawMessage
    {
        public ImportSwcInfoMessage()
            : base(Severity.Info)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1020;
            DialogFormat = DialogFormat.Log;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class ImportSwcErrorMessage : RawMessage
    {
        public ImportSwcErrorMessage()
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1021;
            DialogFormat = DialogFormat.Show;
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class ExistAswcErrorMessage : RawMessage
    {
        public ExistAswcErrorMessage(string moduleName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1022;
            DialogFormat = DialogFormat.Show;
            AddParameter(moduleName);
        }
    }

    /// <summary>
    ///  Message that will be shown when exceptions are thrown during the Configuration process.
    /// </summary>
    public class NoImportedAswcErrorMessage : RawMessage
    {
        public NoImportedAswcErrorMessage(string moduleName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1023;
            DialogFormat = DialogFormat.Show;
            AddParameter(moduleName);
        }
    }

    /// <summary>
    ///  Message that will be shown when a SWC already exists in the project explore.
    /// </summary>
    public class ExistSwcWarningMessage : RawMessage
    {
        public ExistSwcWarningMessage(string name)
            : base(Severity.Warning)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1024;
            DialogFormat = DialogFormat.ShowYesNoDialog;
            AddParameter(name);
        }
    }

    /// <summary>
    ///  Message for the NumberDatasets Error.
    /// </summary>
    public class NumberDatasetsErrorMessage : RawMessage
    {
        public NumberDatasetsErrorMessage(string blockName, string link)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1025;
            DialogFormat = DialogFormat.Show;
            AddParameter(blockName, link);
        }
    }

    /// <summary>
    ///  Message for the NumberDatasets less than 256.
    /// </summary>
    public class NumberDatasetsLessErrorMessage : RawMessage
    {
        public NumberDatasetsLessErrorMessage(string blockName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1026;
            DialogFormat = DialogFormat.Show;
            AddParameter(blockName);
        }
    }

    /// <summary>
    ///  Message for a writing priority that is not accepted.
    /// </summary>
    public class WritingPriorityErrorMessage : RawMessage
    {
        public WritingPriorityErrorMessage(string blockName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1027;
            DialogFormat = DialogFormat.Show;
            AddParameter(blockName);
        }
    }

    /// <summary>
    ///  Message for a failed override of a SWC.
    /// </summary>
    public class ReplaceSwcErrorMessage : RawMessage
    {
        public ReplaceSwcErrorMessage(string moduleName)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1028;
            DialogFormat = DialogFormat.Show;
            AddParameter(moduleName);
        }
    }

    /// <summary>
    ///  Message for the cancel override.
    /// </summary>
    public class CancelOverrideSwcWarningMessage : RawMessage
    {
        public CancelOverrideSwcWarningMessage(string name)
            : base(Severity.Warning)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1029;
            DialogFormat = DialogFormat.Show;
            AddParameter(name);
        }
    }

    /// <summary>
    ///  Message for a SWC without NvM block needs.
    /// </summary>
    public class NoBlockNeedErrorMessage : RawMessage
    {
        public NoBlockNeedErrorMessage(string port)
            : base(Severity.Error)
        {
            ModuleName = "NvmConfig";
            MainModuleNumber = 103;
            SubModuleNumber = 65;
            MessageCode = 1030;
            DialogFormat = DialogFormat.Show;
            AddParameter(port);
        }
    }
}
