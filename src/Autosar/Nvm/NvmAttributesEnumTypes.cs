/*
 * Describes the configuration model of an AUTOSAR NvM module as enums and interfaces that carry no
 * code of their own. INvM is the root of the model. It exposes one common container of module-wide
 * settings and a collection of block descriptors, one for each NVRAM block. The enums supply the
 * value sets for the typed properties, and each Description attribute holds the help text for its
 * parameter. Many values depend on each other across containers: dataset selection bits bound the
 * block identifiers, and the management type bounds the block counts. The interfaces themselves
 * check none of these rules.
 */
using System;
using torneTec.CmnEcuConfigBaseServices;
using System.ComponentModel;
namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    [Description("Preprocessor switch to enable some API calls which are related to NVM API configuration classes.")]
    public enum EnumNvmApiConfigClass : int
    {
        /// <summary>
        /// No member has an explicit value, so CLASS_1 is 0, CLASS_2 is 1 and CLASS_3 is 2.
        /// Inserting or reordering members changes the integer behind every later member.
        /// </summary>
        NVM_API_CONFIG_CLASS_1,
        NVM_API_CONFIG_CLASS_2,
        NVM_API_CONFIG_CLASS_3,
    }
    [Description("Defines CRC data width for the NVRAM block. Default: NVM_CRC16, i.e. CRC16 will be used  if NVM_BLOCK_USE_CRC==TRUE")]
    public enum EnumNvmBlockCRCType : int
    {
        /// <summary>
        /// NVM_CRC16 is 0, so it is also default(EnumNvmBlockCRCType), which matches the default
        /// named in the description. The width only matters for a block whose NvmBlockUseCrc is
        /// true.
        /// </summary>
        NVM_CRC16,
        NVM_CRC32,
    }
    [Description("Defines the block management type for the NVRAM block.[NVM137]")]
    public enum EnumNvmBlockManagementType : int
    {
        /// <summary>
        /// DATASET is 0, NATIVE is 1 and REDUNDANT is 2. The type chosen for a block decides its
        /// valid NvmNvBlockNum and NvmRomBlockNum, and whether it may be selected for NvM_ReadAll.
        /// </summary>
        NVM_BLOCK_DATASET,
        NVM_BLOCK_NATIVE,
        NVM_BLOCK_REDUNDANT,
    }
    public enum EnumNvInterfaceDirection : int
    {
        /// <summary>
        /// Required is 0 and Provided is 1, following declaration order.
        /// </summary>
        Required,
        Provided,
    }
    public enum EnumNvInterfaceType : int
    {
        /// <summary>
        /// Values run in declaration order from NvMService at 0 to NvMAdministration at 3.
        /// </summary>
        NvMService,
        NvMNotifyJobFinished,
        NvMNotifyInitBlock,
        NvMAdministration,
    }
    /// <summary>
    /// The two attributes tie the interface to definition paths: a module-specific one, and the
    /// standard /AUTOSAR/NvM definition named as the refined one.
    /// </summary>
    [DefinitionRef("/torneTec_Sim/NvM")]
    [RefinedDefinitionRef("/AUTOSAR/NvM")]
    public interface INvM : IModule
    {
        /// <summary>
        /// The property is get-only, so each module has exactly one common container. Its settings
        /// are changed through that container's own setters, not by replacing it.
        /// </summary>
        [Description("Container for common configuration options.")]
        Autosar.Nvm.INvmCommon NvmCommon { get; }
        /// <summary>
        /// This property is also get-only, so blocks are added to or removed from the collection
        /// itself rather than by assigning a new one. Per the description, at least one entry is
        /// expected.
        /// </summary>
        [Description("Container for a management structure to configure the composition of a given NVRAM Block Management Type. Its multiplicity describes thenumber of configured NVRAM blocks, one block is required to be configured. The NVRAM block descriptors are condensed in the NVRAM block descriptor table.")]
        IContainers<INvmBlockDescriptor> NvmBlockDescriptor { get; }
    }
    /// <summary>
    /// Holds the module-wide settings shared by all block descriptors. Several of them only take
    /// effect together with block-level values, for example NvmCrcNumOfBytes with NvmBlockUseCrc,
    /// or the immediate queue with NvmJobPrioritization.
    /// </summary>
    public interface INvmCommon : IModuleContainer
    {
        [Description("If CRC is configured for at least one NVRAM block, this parameter defines the maximum number of bytes which shall be processed within one cycle of job processing.")]
        long NvmCrcNumOfBytes { get; set; }
        [Description("Pre-processor switch to enable and disable development error detection.\r\n\r\n                                true:\tDevelopment error detection enabled.\r\n                                false:\tDevelopment error detection disabled.")]
        bool NvmDevErrorDetect { get; set; }
        [Description("Preprocessor switch to enable switching memory drivers to fast mode during performing NvM_ReadAll and NvM_WriteAll\r\n\r\n                                true:\tFast mode enabled.\r\n                                false:\tFast mode disabled.")]
        bool NvmDrvModeSwitch { get; set; }
        [Description("Preprocessor switch to enable the dynamic configuration management handling by the NvM_ReadAll request.\r\n\r\n                                true:\tDynamic configuration management handling enabled.\r\n                                false:\tDynamic configuration management handling disabled.")]
        bool NvmDynamicConfiguration { get; set; }
        [Description("Preprocessor switch to enable job prioritization handling\r\n\r\n                                true:\tJob prioritization handling enabled.\r\n                                false:\tJob prioritization handling disabled.")]
        bool NvmJobPrioritization { get; set; }
        /// <summary>
        /// The configured count applies to the blocks the description refers to. Blocks written by
        /// NvM_WriteAll and NvM_WriteBlock get the consistency check whatever this value is.
        /// </summary>
        [Description("Defines the maximum number of write retries for a NVRAM block with [NVM061]. Regardless of configuration a consistency check (and maybe write retries) are always forced for each block which is processed by the request NvM_WriteAll and NvM_WriteBlock.")]
        long NvmMaxNoOfWriteRetries { get; set; }
        [Description("Entry address of the common callback routine which shall be invoked on termination of each asynchronous multi block request")]
        string NvmMultiBlockCallback { get; set; }
        [Description("Preprocessor switch to enable/disable the polling mode in the NVRAM Manager and at the same time disable/enable the callback functions useable by lower layers\r\n\r\n                                true:\tPolling mode enabled, callback function usage disabled.\r\n                                false:\tPolling mode disabled, callback function usage enabled.")]
        bool NvmPollingMode { get; set; }
        [Description("Pre-processor switch to enable / disable the API to read out the modules version information [NVM285], [NVM286].\r\n\r\n                                true:\tVersion info API enabled.\r\n                                false:\tVersion info API disabled.")]
        bool NvmVersionInfoApi { get; set; }
        /// <summary>
        /// This is the only nullable property here, so an unset period (null) stays distinct from
        /// 0. A value of 0.01 means NvM_MainFunction is scheduled every 10 ms.
        /// </summary>
        [Description("This parameter defines the schedule period of NvM_MainFunction.\r\n\r\n                                Unit: [s]")]
        Nullable<double> NvMMainFunctionPeriod { get; set; }

        [Description("Preprocessor switch to enable some API calls which are related to NVM API configuration classes.")]
        Autosar.Nvm.EnumNvmApiConfigClass NvmApiConfigClass { get; set; }
        /// <summary>
        /// This ID relates to the reserved NVRAM block ID 1, which, per the description of
        /// NvmNvramBlockIdentifier, holds the configuration ID.
        /// </summary>
        [Description("Configuration ID regarding the NV memory layout. This configuration ID shall be published as e.g. a SW-C shall have the possibility to write it to NV memory.")]
        long NvmCompiledConfigId { get; set; }
        /// <summary>
        /// This bit count bounds NvmNvramBlockIdentifier, whose maximum is 2^(16 - bits) - 1. With
        /// 0 bits, IDs go up to 65535; with 4 bits, up to 4095; with 8 bits, up to 255.
        /// </summary>
        [Description("Defines the number of least significant bits which shall be used to address a certain dataset of a NVRAM block within the interface to the memory hardware abstraction.\r\n\r\n                                0..8: Number of bits which are used for dataset or redundant block addressing. \r\n\r\n                                0: No dataset or redundant NVRAM blocks are configured at all, no selection bits required.\r\n\r\n                                1: In case of redundant NVRAM blocks are configured, but no dataset NVRAM blocks.")]
        long NvmDatasetSelectionBits { get; set; }
        /// <summary>
        /// Only relevant when NvmJobPrioritization is true. The blocks this queue serves are those
        /// with NvmBlockJobPriority 0, the immediate priority.
        /// </summary>
        [Description("Defines the number of queue entries for the immediate priority job queue. If NVM_JOB_PRIORITIZATION is switched OFF this parameter shall be out of scope.")]
        long NvmSizeImmediateJobQueue { get; set; }
        [Description("Defines the number of queue entries for the standard job queue.")]
        long NvmSizeStandardJobQueue { get; set; }
        [Description("Name of the basic software component to reference callback functions using the RTE.\r\nIf this value is not set, it shall be assumed, that the NvM shall not use an RTE interface.")]
        string NvmRteBswCompName { get; set; }
    }
    /// <summary>
    /// One instance per NVRAM block, kept in INvM.NvmBlockDescriptor. Its values have to agree with
    /// each other and with INvmCommon, as the notes on the properties below show.
    /// </summary>
    public interface INvmBlockDescriptor : IModuleContainer
    {
        [Description("Defines CRC data width for the NVRAM block. Default: NVM_CRC16, i.e. CRC16 will be used  if NVM_BLOCK_USE_CRC==TRUE")]
        Autosar.Nvm.EnumNvmBlockCRCType NvmBlockCRCType { get; set; }
        [Description("Defines the job priority for a NVRAM block (0 = Immediate priority).")]
        long NvmBlockJobPriority { get; set; }
        [Description("Defines the block management type for the NVRAM block.[NVM137]")]
        Autosar.Nvm.EnumNvmBlockManagementType NvmBlockManagementType { get; set; }
        /// <summary>
        /// Turning this on is what makes NvmBlockCRCType, and the module's NvmCrcNumOfBytes, matter
        /// for this block. It also reserves CRC space in both RAM and NV memory.
        /// </summary>
        [Description("Defines CRC usage for the NVRAM block, i.e. memory space for CRC is reserved in RAM and NV memory. \r\n\r\n                                true:     \tCRC will be used for this NVRAM block.\r\n                                false:     \tCRC will not be used for this NVRAM block.")]
        bool NvmBlockUseCrc { get; set; }
        [Description("Defines an initial write protection of the NV block\r\n\r\n                                true:\tInitial block write protection is enabled.\r\n                                false:\tInitial block write protection is disabled.")]
        bool NvmBlockWriteProt { get; set; }
        [Description("Defines CRC (re)calculation for the permanent RAM block \r\n\r\n                                true:\tCRC will be (re)calculated for this permanent RAM block.\r\n                                false: \tCRC will not be (re)calculated for this permanent RAM block.")]
        bool NvmCalcRamBlockCrc { get; set; }
        /// <summary>
        /// The routine is stored as a string, like the other callback and address settings. The
        /// NULL pointer case in the description means no block-specific init routine is called.
        /// </summary>
        [Description("Entry address of a block specific callback routine which shall be called if no ROM data is available for initialization of the NVRAM block.\r\n\r\n                                If a NULL pointer is configured, no specific callback routine shall be called for initialization of the NVRAM block with default data.")]
        string NvmInitBlockCallback { get; set; }
        [Description("Defines the NV block data length in bytes")]
        long NvmNvBlockLength { get; set; }
        /// <summary>
        /// Must match NvmBlockManagementType: a native block uses 1 and a redundant block uses 2. A
        /// dataset block can use anything from 1 to 255, within the further limit the description
        /// cites.
        /// </summary>
        [Description("Defines the number of multiple NV blocks in a contiguous area according to the given block management type.\r\n\r\n                                1-255\tFor NVRAM blocks to be configured of block management type NVM_BLOCK_DATASET. The actual range is limited according to NVM148.\r\n\r\n                                1\tFor NVRAM blocks to be configured of block management type NVM_BLOCK_NATIVE\r\n\r\n                                2\tFor NVRAM blocks to be configured of block management type NVM_BLOCK_REDUNDANT")]
        long NvmNvBlockNum { get; set; }
        /// <summary>
        /// IDs 0 and 1 are reserved, so configured blocks start at 2. For example, with
        /// NvmDatasetSelectionBits = 2 the highest allowed ID is 2^14 - 1 = 16383.
        /// </summary>
        [Description("Identification of a NVRAM block via a unique block identifier.\r\n\r\n                                Implementation Type: NvM_BlockIdType.\r\n\r\n                                min = 0\r\n                                max = 2^(16- NVM_DATASET_SELECTION_BITS)-1\r\n\r\n                                Reserved NVRAM block IDs:\r\n                                0 -> to derive multi block request results via NvM_GetErrorStatus\r\n                                1 -> redundant NVRAM block which holds the configuration ID")]
        long NvmNvramBlockIdentifier { get; set; }
        /// <summary>
        /// This value is derived rather than chosen freely: it copies the device index of the Ea or
        /// Fee block configuration that the block targets.
        /// </summary>
        [Description("Defines the NVRAM device ID where the NVRAM block is located.\r\n\r\n                                Calculation Formula:\r\n                                value = TargetBlockReference.[Ea/Fee]BlockConfiguration.[Ea/Fee]DeviceIndex")]
        long NvmNvramDeviceId { get; set; }
        [Description("Defines the start address of the RAM block data.\r\n\r\n                                If a NULL pointer is configured, no permanent RAM data block is available for the selected block management type.")]
        string NvmRamBlockDataAddress { get; set; }
        [Description("Defines whether a NVRAM block shall be treated resistant to configuration changes or not. If there is no default data available at configuration time then the application shall be responsible for providing the default initialization data. In this case the application has to use NvM_GetErrorStatus()to be able to distinguish between first initialization and corrupted data.\r\n\r\n                                true: \tNVRAM block is resistant to changed software.\r\n                                false: \tNVRAM block is not resistant to changed software.")]
        bool NvmResistantToChangedSw { get; set; }
        [Description("Defines the start address of the ROM block data.\r\n\r\n                                If a NULL pointer is configured, no ROM block is available for the selected block management type.")]
        string NvmRomBlockDataAddress { get; set; }
        /// <summary>
        /// A value of 0 means the block has no ROM default. Native and redundant blocks allow at
        /// most 1, and dataset blocks allow up to 255.
        /// </summary>
        [Description("Defines the number of multiple ROM blocks in a contiguous area according to the given block management type.\r\n\r\n                                0-255\tFor NVRAM blocks to be configured of block management type NVM_BLOCK_DATASET. The actual range is limited according to NVM148.\r\n\r\n                                0-1\tFor NVRAM blocks to be configured of block management type NVM_BLOCK_NATIVE\r\n\r\n                                0-1\tFor NVRAM blocks to be configured of block management type NVM_BLOCK_REDUNDANT")]
        long NvmRomBlockNum { get; set; }
        /// <summary>
        /// Setting this to true on an NVM_BLOCK_DATASET block contradicts the rule in its own
        /// description. It also has no effect on blocks without a permanent RAM block.
        /// </summary>
        [Description("NVM117: Defines whether a NVRAM block shall be processed during NvM_ReadAll or not. This configuration parameter has only influence on those NVRAM blocks which are configured to have a permanent RAM block.\r\n\r\n                                NVM245: Blocks of management type NVM_BLOCK_DATASET shall not be loaded automatically upon start-up. Thus the selection of blocks, which belong to block management type NVM_BLOCK_DATASET, shall not be possible for the service NvM_ReadAll.\r\n\r\n                                true:\tNVRAM block shall be processed by NvM_ReadAll\r\n                                false:\tNVRAM block shall not be processed by NvM_ReadAll")]
        bool NvmSelectBlockForReadall { get; set; }
        [Description("Entry address of the block specific callback routine which shall be invoked on termination of each asynchronous single block request [NVM113].")]
        string NvmSingleBlockCallback { get; set; }
        /// <summary>
        /// Unlike NvmBlockWriteProt, which protects the block from the start, this protection is
        /// only set once the NV block has been written for the first time.
        /// </summary>
        [Description("Defines write protection after first write. The NVRAM manager sets the write protection bit after the NV block was written the first time. This means that some of the NV blocks in the NVRAM should never be erased nor be replaced with the default ROM data after first initialization. [NVM276].\r\n\r\n                                true: \tDefines write protection after first write is enabled.\r\n                                false: \tDefines write protection after first write is disabled.")]
        bool NvmWriteBlockOnce { get; set; }

    }
}
