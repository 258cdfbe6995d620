/*
 * Builds an NvM module configuration from the NV block needs mapped to an ECU project.
 * GenerateConfig creates the module wrapper, asks for overwrite confirmation when interactive,
 * loads the block needs, and then runs ConfigNvmCommon, ConfigBlockDescriptor and AfterConfig in
 * that order. All state lives in static fields (nvmModule, blockNeeds, ibCalPrms,
 * blockIdentifierCounter), which GenerateConfig resets on each run and the helpers read, so the
 * helpers only work after GenerateConfig has set them up. Each stage catches its own exceptions
 * and submits a message instead of throwing, so a partly filled module can still be returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Plugins.BasicSw.Messages;
using System.Windows.Forms;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    public class NvmConfig
    {
        /// <summary>
        /// The module being built; each GenerateConfig call replaces it, and every helper writes
        /// into it.
        /// </summary>
        private static INvM nvmModule;
        /// <summary>
        /// Can be null; SetNvmDatasetSelectionBits and ConfigBlockDescriptor check for that before
        /// iterating.
        /// </summary>
        private static List<PairAtomicSwcServiceNeed> blockNeeds;       // block needs of service
        /// <summary>
        /// Keyed by a block need's DefaultBlock, so block needs that share the same default block
        /// also share one ROM block name.
        /// </summary>
        private static Dictionary<IIBCalPrmValue, string> ibCalPrms;                   // in block calibration parameters for FPD and NapV block needs

        /// <summary>
        /// Returns null when no configuration is given or the user declines the overwrite;
        /// otherwise returns the module even when a stage reported an error.
        /// </summary>
        public static INvM GenerateConfig(IModuleConfiguration nvmConfiguration, PluginMessageMode pluginMessageMode)
        {
            MessageWrapper.Init(pluginMessageMode == PluginMessageMode.None);

            if (nvmConfiguration == null)
            {
                MessageWrapper.Submit(new NvmNotSelectedErrorMessage());
                return null;
            }

            List<torneTec.CmnEcuConfigBaseServices.Messages.IMessage> messages;

            nvmModule = WrapperGenerator.CreateNewModuleClass(nvmConfiguration.DefinitionFilename, nvmConfiguration.DefinitionReference, typeof(INvM), null, out messages) as INvM;

            nvmModule.SetName(nvmConfiguration.Name);
            // Reset to 1 because AddConfigBlockDescrptor pre-increments, so the first block need
            // gets identifier 2, after reserved blocks 0 and 1.
            blockIdentifierCounter = 1;

            // Override confirm
            if (MessageWrapper.RunsInteractive)
            {
                // The question is only asked in interactive mode, and non-interactive runs
                // overwrite without asking; nvmModule has already been assigned when the user
                // declines.
                DialogResultCode dialogResult = MessageWrapper.Submit(new ExistConfigWarningMessage(nvmConfiguration.Name)).DialogResult;
                if (dialogResult.Equals(DialogResultCode.No))
                {
                    MessageWrapper.Submit(new CancelConfigWarningMessage(nvmConfiguration.Name));
                    return null;
                }
            }

            // get block needs of Service
            blockNeeds = NvmHelper.GetEcuMappedBlockNeeds(nvmConfiguration);

            // initialize ibCalPrms dictionary
            ibCalPrms = new Dictionary<IIBCalPrmValue, string>();

            // Order matters: AfterConfig reads the single-block callbacks that
            // ConfigBlockDescriptor sets. The inner stages report their own errors and carry on,
            // so the success message is reached unless an exception escapes them.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ConfigNvmCommon();
                ConfigBlockDescriptor();
                AfterConfig();
                MessageWrapper.Submit(new SuccessConfigInfoMessage());
            }
            catch {
                MessageWrapper.Submit(new ModuleImportErrorMessage(nvmConfiguration.Name));
            }
            finally
            {
                // Restored in finally so the wait cursor does not stay on after an exception.
                Cursor.Current = Cursors.Default;
            }
            return nvmModule;
        }

        /// <summary>
        /// Set nvM configuration
        /// </summary> 
        private static void ConfigNvmCommon()
        {
            try
            {
                // All common values are fixed except the dataset selection bits; an exception in
                // any assignment skips the ones after it and produces a single error message.
                nvmModule.NvmCommon.NvmApiConfigClass = EnumNvmApiConfigClass.NVM_API_CONFIG_CLASS_3;   // constant
                nvmModule.NvmCommon.NvmCompiledConfigId = 0;                                            // constant
                nvmModule.NvmCommon.NvmCrcNumOfBytes = 65535;                                           // constant
                SetNvmDatasetSelectionBits();
                nvmModule.NvmCommon.NvmDevErrorDetect = false;                                          // constant
                nvmModule.NvmCommon.NvmDrvModeSwitch = false;                                           // constant
                nvmModule.NvmCommon.NvmDynamicConfiguration = false;                                    // constant
                nvmModule.NvmCommon.NvmJobPrioritization = true;                                        // constant
                nvmModule.NvmCommon.NvmMaxNoOfWriteRetries = 0;                                         // constant
                nvmModule.NvmCommon.NvmMultiBlockCallback = string.Empty;                               // constant
                nvmModule.NvmCommon.NvmSizeImmediateJobQueue = 1;                                       // constant
                nvmModule.NvmCommon.NvmSizeStandardJobQueue = 8;                                        // constant
                nvmModule.NvmCommon.NvmVersionInfoApi = true;                                           // constant
            }
            catch
            {
                MessageWrapper.Submit(new ConfigNvmCommonErrorMessage());
            }
        }

        /// <summary>
        /// Set NvmDatasetSelectionBits from the max number of datasets form ECU project's NvMBlockNeeds
        /// </summary> 
        private static void SetNvmDatasetSelectionBits()
        {
            // Takes the largest NumberDataSets over all block needs; needs above 255 are reported
            // and left out, which caps the result at 8 bits. If blockNeeds is null, the field
            // keeps its earlier value.
            int maxNumberDataset = 0;
            if (blockNeeds != null)
            {
                foreach (PairAtomicSwcServiceNeed blockNeed in blockNeeds)
                {
                    if (blockNeed.ServiceNeed.NumberDataSets > 255)
                    {
                        MessageWrapper.Submit(new NumberDatasetsLessErrorMessage(blockNeed.ServiceNeed.Name));
                    }
                    else
                    {
                        maxNumberDataset = Math.Max(maxNumberDataset, blockNeed.ServiceNeed.NumberDataSets);
                    }
                }
                // 0 and 1 are handled apart because log2(1) is 0, yet one dataset still gets 1
                // bit.
                if (maxNumberDataset.Equals(0))
                {
                    nvmModule.NvmCommon.NvmDatasetSelectionBits = 0;
                    return;
                }
                else if (maxNumberDataset.Equals(1))
                {
                    nvmModule.NvmCommon.NvmDatasetSelectionBits = 1;
                    return;
                }
                // Bits needed to index the largest dataset count, e.g. 5 gives log2 5 ≈ 2.32,
                // rounded up to 3; 3 gives 1.58, rounded up to 2.
                nvmModule.NvmCommon.NvmDatasetSelectionBits = (long)Math.Ceiling((decimal)Math.Log(maxNumberDataset, 2));
            }
        }

        /// <summary>
        /// Add a config NvmBlockDescriptor from ECU project.
        /// </summary> 
        private static void ConfigBlockDescriptor()
        {
            // The reserved blocks are added first so they sit in positions 0 and 1, ahead of every
            // block need.
            AddConfigReservedBlockDescrptor_0();
            AddConfigReservedBlockDescrptor_1();
            if (blockNeeds != null)
            {
                foreach (PairAtomicSwcServiceNeed blockNeed in blockNeeds)
                {
                    AddConfigBlockDescrptor(blockNeed);
                }
            }
        }

        /// <summary>
        /// Holds the last identifier assigned; SetRomBlockDataAddress also reads it to name ROM
        /// blocks, after the pre-increment, so the name matches the current block's identifier.
        /// </summary>
        private static long blockIdentifierCounter = 1;

        /// <summary>
        /// Add reserved NvmBlockDescriptor 0
        /// </summary> 
        private static void AddConfigReservedBlockDescrptor_0()
        {
            try
            {
                // An exception in any setter skips the remaining settings and reports
                // ReservedBlockDescriptor0ErrorMessage.
                INvmBlockDescriptor blockDescriptor = nvmModule.NvmBlockDescriptor.AddNew("NvmBlock0");       // required, must be the first block    
                blockDescriptor.NvmBlockCRCType = EnumNvmBlockCRCType.NVM_CRC16;
                blockDescriptor.NvmBlockJobPriority = 1;
                blockDescriptor.NvmBlockManagementType = EnumNvmBlockManagementType.NVM_BLOCK_NATIVE;
                blockDescriptor.NvmBlockUseCrc = true;
                blockDescriptor.NvmBlockWriteProt = true;
                blockDescriptor.NvmCalcRamBlockCrc = false;
                blockDescriptor.NvmNvBlockLength = 0;
                blockDescriptor.NvmNvBlockNum = 1;
                blockDescriptor.NvmNvramBlockIdentifier = 0;
                blockDescriptor.NvmResistantToChangedSw = true;
                blockDescriptor.NvmSelectBlockForReadall = true;
                blockDescriptor.NvmWriteBlockOnce = false;
            }
            catch
            {
                MessageWrapper.Submit(new ReservedBlockDescriptor0ErrorMessage());
            }
        }

        /// <summary>
        /// Add reserved NvmBlockDescriptor 1
        /// </summary> 
        private static void AddConfigReservedBlockDescrptor_1()
        {
            try
            {
                // Redundant block with two NV copies of 2 bytes and a RAM CRC, identifier 1; an
                // exception skips the remaining settings.
                INvmBlockDescriptor blockDescriptor = nvmModule.NvmBlockDescriptor.AddNew("NvmConfigId");       // required, must be the second block
                blockDescriptor.NvmBlockCRCType = EnumNvmBlockCRCType.NVM_CRC16;
                blockDescriptor.NvmBlockJobPriority = 1;
                blockDescriptor.NvmBlockManagementType = EnumNvmBlockManagementType.NVM_BLOCK_REDUNDANT;
                blockDescriptor.NvmBlockUseCrc = true;
                blockDescriptor.NvmBlockWriteProt = false;
                blockDescriptor.NvmCalcRamBlockCrc = true;
                blockDescriptor.NvmNvBlockLength = 2;
                blockDescriptor.NvmNvBlockNum = 2;
                blockDescriptor.NvmNvramBlockIdentifier = 1;
                blockDescriptor.NvmRamBlockDataAddress = string.Empty;
                blockDescriptor.NvmResistantToChangedSw = true;
                blockDescriptor.NvmSelectBlockForReadall = true;
                blockDescriptor.NvmWriteBlockOnce = false;
            }
            catch
            {
                MessageWrapper.Submit(new ReservedBlockDescriptor1ErrorMessage());
            }
        }

        /// <summary>
        /// Add a config NvmBlockDescriptor from one ECU project block need
        /// </summary> 
        private static void AddConfigBlockDescrptor(PairAtomicSwcServiceNeed internalBlockNeed)
        {
            // Read outside the try so the catch can still use the block need's name in its
            // message.
            ISwcNvBlockNeedValue blockNeed = internalBlockNeed.ServiceNeed;
            try
            {
                // The order of the setters matters: the identifier must exist before the callback,
                // RAM and ROM names that embed it, and the RAM address and management type must be
                // set before SetNvmSelectBlockForReadall reads them. An exception skips the rest
                // of this block only.
                INvmBlockDescriptor blockDescriptor = nvmModule.NvmBlockDescriptor.AddNew(blockNeed.Name);
                blockDescriptor.NvmBlockCRCType = EnumNvmBlockCRCType.NVM_CRC16;
                SetNvmBlockJobPriority(blockDescriptor, blockNeed);
                SetNvmBlockManagementType(blockDescriptor, blockNeed);
                blockDescriptor.NvmBlockUseCrc = true;
                blockDescriptor.NvmBlockWriteProt = true;                                                       // constant
                SetNvmBlockCalcRamBlockCrc(blockDescriptor, blockNeed);
                blockDescriptor.NvmNvBlockLength = blockNeed.BlockSize;
                SetNvmBlockNum(blockDescriptor, blockNeed);
                // Pre-increment: the first block need gets 2, the next 3, and so on.
                blockDescriptor.NvmNvramBlockIdentifier = ++blockIdentifierCounter;
                SetNvmInitBlockCallback(blockDescriptor, blockNeed);
                if (blockNeed.MirrorBlock != null)
                {
                    // Only blocks with a mirror block get a RAM address, e.g. "Nvm_RamBlock_2";
                    // without one the address stays empty and the block is kept out of ReadAll.
                    blockDescriptor.NvmRamBlockDataAddress = "Nvm_RamBlock_" + blockDescriptor.NvmNvramBlockIdentifier;
                }
                SetRomBlockDataAddress(blockDescriptor, blockNeed);
                blockDescriptor.NvmResistantToChangedSw = blockNeed.ResistantToChangedSw;
                SetNvmRomBlockNum(blockDescriptor, blockNeed);
                SetNvmSelectBlockForReadall(blockDescriptor, blockNeed);
                SetNvmSingleBlockCallback(blockDescriptor, blockNeed);
                blockDescriptor.NvmWriteBlockOnce = blockNeed.WriteOnlyOnce;
                AddStringAttribute(internalBlockNeed, blockDescriptor);
            }
            catch
            {
                MessageWrapper.Submit(new BlockDescriptorErrorMessage(blockNeed.Name));
            }

        }

        /// <summary>
        /// Add string attribute to ECU project
        /// </summary> 
        private static void AddStringAttribute(PairAtomicSwcServiceNeed blockNeed, INvmBlockDescriptor blockDescriptor)
        {
            // The attribute name is keyed by the identifier, so a later run replaces an older
            // entry with the same name instead of adding a second one.
            string attName = "ServiceNeed_BlockDescriptor_Mapping_" + blockDescriptor.NvmNvramBlockIdentifier;
            // Format is "SWC/need;module/block", e.g. "SwcA/NeedX;NvM/NeedX".
            string attValue = blockNeed.AtomicSWC.Name + "/" + blockNeed.ServiceNeed.Name + ";" + nvmModule.GetName() + "/" + blockDescriptor.GetName();
            ApplyCancelList<CustomStringAttribute> list = nvmModule.CustomStringAttributes;
            // Iterates backwards so RemoveAt does not shift entries that have not been checked
            // yet.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Name == attName) list.RemoveAt(i);
            }
            list.Add(new CustomStringAttribute(attName, attValue));
        }

        /// <summary>
        /// Update NvmBlockJobPriority in the backend nvM module from the writing priority of the block need.
        /// </summary> 
        private static void SetNvmBlockJobPriority(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            // High maps to 1, Medium to 2 and Low to 3; any other value leaves the priority unset
            // and reports an error.
            if (blockNeed == null) return;
            switch (blockNeed.WritingPriority)
            {
                case NvBlockNeedsWritingPriority.High:
                    block.NvmBlockJobPriority = 1;
                    break;
                case NvBlockNeedsWritingPriority.Medium:
                    block.NvmBlockJobPriority = 2;
                    break;
                case NvBlockNeedsWritingPriority.Low:
                    block.NvmBlockJobPriority = 3;
                    break;
                default:
                    MessageWrapper.Submit(new WritingPriorityErrorMessage(block.GetName()));
                    break;
            }
        }

        /// <summary>
        /// Update NvmBlockManagementType in the backend nvM module. NvmBlockManagementType has two possible choices: NVM_BLOCK_NATIVE, NVM_BLOCK_DATASET
        /// </summary>
        private static void SetNvmBlockManagementType(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            int numberDataset = blockNeed.NumberDataSets;
            try
            {
                // A default block takes one of the datasets, so it is not counted: 3 datasets with
                // a default block give 2 (DATASET), 2 give 1 (NATIVE), and 1 gives 0 (error). If
                // reading DefaultBlock throws, the full count is kept.
                if (blockNeed.DefaultBlock != null) numberDataset--;
            }
            catch
            {
            }

            if (numberDataset < 1)
            {
                // The link encodes the block need so the message can point at it; the management
                // type is left unchanged in this case.
                string link = MessageForwarder.EncodeParameterLinkInfo("entity", blockNeed);
                MessageWrapper.Submit(new NumberDatasetsErrorMessage(block.GetName(), link));
                return;
            }
            else if (numberDataset.Equals(1))
                block.NvmBlockManagementType = EnumNvmBlockManagementType.NVM_BLOCK_NATIVE;
            else
                block.NvmBlockManagementType = EnumNvmBlockManagementType.NVM_BLOCK_DATASET;
        }

        /// <summary>
        /// Update NvmCalcRamBlockCrc in the backend nvM module.
        /// </summary>
        private static void SetNvmBlockCalcRamBlockCrc(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            // The RAM block CRC is enabled only when reliability is Hight; every other value
            // disables it.
            block.NvmCalcRamBlockCrc = blockNeed.Reliability == NvBlockNeedsReliability.Hight;
        }

        /// <summary>
        /// Update NvmInitBlockCallback in the backend nvM module.
        /// </summary>
        private static void SetNvmInitBlockCallback(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            // The name is set when any callback port's client-server interface has a non-null
            // "InitBlock" operation, otherwise it is left unset. The name embeds the identifier,
            // e.g. "NvM_InitBlockCallbackFunction2".
            if (blockNeed.CallBackPorts.Elements.Select(callbackPort => callbackPort.ReferencedInterface).OfType<IClientServerInterfaceValue>().Any(csInterface => csInterface.Operations["InitBlock"] != null))
            {
                block.NvmInitBlockCallback = "NvM_InitBlockCallbackFunction" + block.NvmNvramBlockIdentifier;
            }
        }

        /// <summary>
        /// Update NvmNvBlockNum of the backend nvM module.
        /// </summary>
        private static void SetNvmBlockNum(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            // Uses the same default-block subtraction as SetNvmBlockManagementType, so 3 datasets
            // with a default block give 2 NV blocks.
            block.NvmNvBlockNum = blockNeed.NumberDataSets;
            try
            {
                if (blockNeed.DefaultBlock != null) block.NvmNvBlockNum -= 1;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Update RomBlockDataAddress of the backend nvM module.
        /// </summary>
        private static void SetRomBlockDataAddress(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            try
            {
                // The first block need with a given default block names the ROM block after its
                // own identifier, e.g. "Nvm_RomBlock_2"; a later block need with the same default
                // block reuses that name. Exceptions are swallowed, which leaves the ROM address
                // unset.
                if (blockNeed.DefaultBlock != null)
                {
                    // try to find an existing in block calibration (IBCAL) parameter name
                    string name;
                    if (!ibCalPrms.TryGetValue(blockNeed.DefaultBlock, out name))
                    {
                        // no suiting IBCAL parameter was found => create new one and store the name
                        name = "Nvm_RomBlock_" + blockIdentifierCounter;
                        ibCalPrms.Add(blockNeed.DefaultBlock, name);
                    }
                    block.NvmRomBlockDataAddress = name;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Update NvmRomBlockNum of the backend nvM module.
        /// </summary>
        private static void SetNvmRomBlockNum(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            // Set to 0 first so the field holds 0 even if reading DefaultBlock throws; it becomes
            // 1 only when a default block exists.
            block.NvmRomBlockNum = 0;
            try
            {
                if (blockNeed.DefaultBlock != null) block.NvmRomBlockNum = 1;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Update NvmSelectBlockForReadall of the backend nvM module.
        /// </summary>
        private static void SetNvmSelectBlockForReadall(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            // Reads the RAM address and management type set earlier in AddConfigBlockDescrptor, so
            // it must run after those setters.
            if (blockNeed == null) return;
            // A block is selected for ReadAll only when it has a RAM address and is not a dataset
            // block.
            if (!string.IsNullOrEmpty(block.NvmRamBlockDataAddress) && block.NvmBlockManagementType != EnumNvmBlockManagementType.NVM_BLOCK_DATASET)
            {
                block.NvmSelectBlockForReadall = true;
            }
            else
                block.NvmSelectBlockForReadall = false;
        }

        /// <summary>
        /// Update NvmSingleBlockCallback of the backend nvM module.
        /// </summary>
        private static void SetNvmSingleBlockCallback(INvmBlockDescriptor block, ISwcNvBlockNeedValue blockNeed)
        {
            if (blockNeed == null) return;
            // Matches a "JobFinished" operation the same way the init callback matches
            // "InitBlock"; a name set here turns polling off in SetNvmPollingMode.
            if (blockNeed.CallBackPorts.Elements.Select(callbackPort => callbackPort.ReferencedInterface).OfType<IClientServerInterfaceValue>().Any(csInterface => csInterface.Operations["JobFinished"] != null))
            {
                block.NvmSingleBlockCallback = "NvM_SingleBlockCallbackFunction" + block.NvmNvramBlockIdentifier;
            }
        }

        /// <summary>
        /// Has to run after ConfigBlockDescriptor because it depends on the callbacks of every
        /// descriptor.
        /// </summary>
        private static void AfterConfig()
        {
            try
            {
                SetNvmPollingMode();
            }
            catch
            {
                MessageWrapper.Submit(new AfterConfigErrorMessage());
            }
        }

        /// <summary>
        /// Update NvmCommon.NvmPollingMode of the backend nvM module.
        /// </summary>
        private static void SetNvmPollingMode()
        {
            // Starts as true and becomes false if any descriptor, reserved ones included, has a
            // single-block callback name.
            nvmModule.NvmCommon.NvmPollingMode = true;
            foreach (INvmBlockDescriptor singleBlock in nvmModule.NvmBlockDescriptor)
            {
                // if there is an SingleBlockCallback, poll mode = false
                if (!string.IsNullOrEmpty(singleBlock.NvmSingleBlockCallback))
                {
                    nvmModule.NvmCommon.NvmPollingMode = false;
                }
            }
        }
    }
}
