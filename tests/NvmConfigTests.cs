/*
 * Checks Generate NvM Configuration through EcuProject. Each test builds components with NvM block
 * needs, runs the generation on a cleared message log, and then reads the module's common
 * settings, its block descriptors (looked up by id with Block), and the messages logged. Blocks 0
 * and 1 are NvmBlock0 and NvmConfigId, so the needs are expected to get ids from 2 upward, in the
 * order they were added. The last tests cover a missing configuration, message resources loaded
 * from another folder, and a run cancelled by a console answer.
 */
namespace BasicSw.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using torneTec.CmnEcuConfigBaseServices;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm;
    using torneTec.SystemDesk.Plugins.BasicSw.Messages;
    using Xunit;
    using static EcuProject;

    public class NvmConfigTests
    {
        [Fact]
        public void GenerateConfigBuildsTheModuleFromTheNeedsOfTwoComponents()
        {
            var project = new EcuProject();
            var first = project.AddSwc("SwcA");
            // Counter asks for all four interface kinds, so it is the block expected to carry both
            // callback names.
            var native = project.AddNeed(first, "Counter", 1, "NvMService", "NvMAdministration", "NvMNotifyJobFinished", "NvMNotifyInitBlock");
            native.MirrorBlock = new PerInstanceMemoryValue("CounterRam");
            native.Reliability = NvBlockNeedsReliability.Hight;
            native.ResistantToChangedSw = true;
            var dataset = project.AddNeed(first, "Calibration", 5, "NvMService");
            dataset.DefaultBlock = new IBCalPrmValue("CalibrationRom");
            dataset.WritingPriority = NvBlockNeedsWritingPriority.Medium;
            var plain = project.AddNeed(project.AddSwc("SwcB"), "Log", 1, "NvMService");
            plain.WritingPriority = NvBlockNeedsWritingPriority.Low;
            plain.WriteOnlyOnce = true;

            var module = project.GenerateConfig();

            Assert.Equal("NvM", module.GetName());
            var common = module.NvmCommon;
            // Selection bits of 3 follow from Calibration's 5 datasets, the largest count here.
            // Polling is expected off because Counter asks for notifications; the test with no
            // needs expects it on.
            Assert.Equal((EnumNvmApiConfigClass.NVM_API_CONFIG_CLASS_3, 65535L, 3L, true, 8L, false), (common.NvmApiConfigClass, common.NvmCrcNumOfBytes, common.NvmDatasetSelectionBits, common.NvmJobPrioritization, common.NvmSizeStandardJobQueue, common.NvmPollingMode));
            Assert.Equal(new[] { "NvmBlock0", "NvmConfigId", "Counter", "Calibration", "Log" }, module.NvmBlockDescriptor.Select(b => b.GetName()));
            // Ids run 0 to 4 without gaps, in the order the needs were added after the two fixed
            // blocks.
            Assert.Equal(new long[] { 0, 1, 2, 3, 4 }, module.NvmBlockDescriptor.Select(b => b.NvmNvramBlockIdentifier));

            var counter = Block(module, 2);
            // The length of 16 is the size that AddNeed gives every need. Counter has no writing
            // priority set and expects job priority 1, against 2 for Medium (Calibration) and 3
            // for Low (Log).
            Assert.Equal((1L, EnumNvmBlockManagementType.NVM_BLOCK_NATIVE, 1L, 16L, true, true), (counter.NvmBlockJobPriority, counter.NvmBlockManagementType, counter.NvmNvBlockNum, counter.NvmNvBlockLength, counter.NvmCalcRamBlockCrc, counter.NvmResistantToChangedSw));
            // Both callback names and the RAM address end in 2, Counter's own block id. Counter
            // has no default block, so it has no ROM address and a ROM count of 0.
            Assert.Equal(("NvM_InitBlockCallbackFunction2", "NvM_SingleBlockCallbackFunction2", "Nvm_RamBlock_2", null, 0L, true), (counter.NvmInitBlockCallback, counter.NvmSingleBlockCallback, counter.NvmRamBlockDataAddress, counter.NvmRomBlockDataAddress, counter.NvmRomBlockNum, counter.NvmSelectBlockForReadall));
            var calibration = Block(module, 3);
            // Five datasets with a default block give 4 NV blocks, because the default block takes
            // one of the datasets (compare Three giving 2 further down).
            Assert.Equal((2L, EnumNvmBlockManagementType.NVM_BLOCK_DATASET, 4L, false), (calibration.NvmBlockJobPriority, calibration.NvmBlockManagementType, calibration.NvmNvBlockNum, calibration.NvmCalcRamBlockCrc));
            // The dataset block is expected to be left out of ReadAll even though it has a ROM
            // block, and it has no callbacks because it asks only for NvMService.
            Assert.Equal((null, null, null, "Nvm_RomBlock_3", 1L, false), (calibration.NvmInitBlockCallback, calibration.NvmSingleBlockCallback, calibration.NvmRamBlockDataAddress, calibration.NvmRomBlockDataAddress, calibration.NvmRomBlockNum, calibration.NvmSelectBlockForReadall));
            var log = Block(module, 4);
            // WriteOnlyOnce on the need turns into NvmWriteBlockOnce. Log has no mirror block, so
            // it is not selected for ReadAll.
            Assert.Equal((3L, EnumNvmBlockManagementType.NVM_BLOCK_NATIVE, true, false), (log.NvmBlockJobPriority, log.NvmBlockManagementType, log.NvmWriteBlockOnce, log.NvmSelectBlockForReadall));

            // One attribute per need, named after its block id, with the value
            // "component/need;NvM/block".
            Assert.Equal(
                new[] { "ServiceNeed_BlockDescriptor_Mapping_2=SwcA/Counter;NvM/Counter", "ServiceNeed_BlockDescriptor_Mapping_3=SwcA/Calibration;NvM/Calibration", "ServiceNeed_BlockDescriptor_Mapping_4=SwcB/Log;NvM/Log" },
                module.CustomStringAttributes.Select(a => a.Name + "=" + a.AttributeValue));
            // A run without problems logs exactly one message, the success message.
            Assert.IsType<SuccessConfigInfoMessage>(Log.Single());
        }

        /// <summary>
        /// The largest dataset count of any need sets the selection bits. The data pairs are 0 to
        /// 0, 1 to 1 and 5 to 3, and the 300-dataset test below adds 4 to 2.
        /// </summary>
        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 1)]
        [InlineData(5, 3)]
        public void DatasetSelectionBitsCoverTheLargestNumberOfDatasets(int dataSets, long bits)
        {
            var project = new EcuProject();
            // No interface kinds are passed, so the need has no ports; only its dataset count
            // matters here.
            project.AddNeed(project.AddSwc("Swc"), "Need", dataSets);

            Assert.Equal(bits, project.GenerateConfig().NvmCommon.NvmDatasetSelectionBits);
        }

        /// <summary>
        /// Huge has 300 datasets, which is over 255. It is expected to be reported and left out of
        /// the count, so the bits come from Four alone.
        /// </summary>
        [Fact]
        public void ANeedOverTwoHundredFiftyFiveDatasetsIsReportedAndLeftOut()
        {
            var project = new EcuProject();
            var behavior = project.AddSwc("Swc");
            project.AddNeed(behavior, "Huge", 300);
            project.AddNeed(behavior, "Four", 4);

            Assert.Equal(2, project.GenerateConfig().NvmCommon.NvmDatasetSelectionBits);
            // Logged joins each message's parameters with commas, so the single entry here is the
            // need name alone.
            Assert.Equal(new[] { "Huge" }, Logged<NumberDatasetsLessErrorMessage>());
        }

        /// <summary>
        /// With no needs, only the two fixed blocks remain; the bits are expected to be 0 and
        /// polling on.
        /// </summary>
        [Fact]
        public void NoNeedsGiveNoSelectionBitsAndPolling()
        {
            var module = new EcuProject().GenerateConfig();

            Assert.Equal((0L, true), (module.NvmCommon.NvmDatasetSelectionBits, module.NvmCommon.NvmPollingMode));
            Assert.Equal(2, module.NvmBlockDescriptor.Count());
        }

        /// <summary>
        /// Three and Two share one ROM while One has its own. After the default block takes one
        /// dataset, they keep 2, 1 and 0 datasets: 2 is still a dataset block, 1 becomes native,
        /// and 0 is reported.
        /// </summary>
        [Fact]
        public void ADefaultBlockTakesOneDatasetAndACountBelowOneIsReported()
        {
            var project = new EcuProject();
            var behavior = project.AddSwc("Swc");
            var rom = new IBCalPrmValue("Rom");
            project.AddNeed(behavior, "Three", 3).DefaultBlock = rom;
            project.AddNeed(behavior, "Two", 2).DefaultBlock = rom;
            project.AddNeed(behavior, "One", 1).DefaultBlock = new IBCalPrmValue("OtherRom");

            var module = project.GenerateConfig();

            Assert.Equal((EnumNvmBlockManagementType.NVM_BLOCK_DATASET, 2L), (Block(module, 2).NvmBlockManagementType, Block(module, 2).NvmNvBlockNum));
            Assert.Equal((EnumNvmBlockManagementType.NVM_BLOCK_NATIVE, 1L), (Block(module, 3).NvmBlockManagementType, Block(module, 3).NvmNvBlockNum));
            Assert.Equal(0L, Block(module, 4).NvmNvBlockNum);
            // The stub writes a linked parameter as "text <link>", so Replace and TrimEnd turn
            // "One <entity:One>" into "One,entity:One".
            Assert.Equal(new[] { "One,entity:One" }, Logged<NumberDatasetsErrorMessage>().Select(p => p.Replace(" <", ",").TrimEnd('>')));
            // Blocks 2 and 3 share the ROM "Rom" and both expect the address named after block 2,
            // the first block to use it; block 4 has its own ROM.
            Assert.Equal(new[] { "Nvm_RomBlock_2", "Nvm_RomBlock_2", "Nvm_RomBlock_4" }, new long[] { 2, 3, 4 }.Select(id => Block(module, id).NvmRomBlockDataAddress));
        }

        [Fact]
        public void AnUnknownWritingPriorityIsReportedAndLeavesTheJobPriority()
        {
            var project = new EcuProject();
            // 7 is cast into the enum to get a priority that matches no named value.
            project.AddNeed(project.AddSwc("Swc"), "Odd", 1).WritingPriority = (NvBlockNeedsWritingPriority)7;

            var module = project.GenerateConfig();

            // The unknown priority leaves the job priority at 0 instead of 1, 2 or 3.
            Assert.Equal(0L, Block(module, 2).NvmBlockJobPriority);
            Assert.Equal(new[] { "Odd" }, Logged<WritingPriorityErrorMessage>());
        }

        /// <summary>
        /// First asks only for the init callback, so it is expected to have no single-block
        /// callback; Second gets both. Each name carries that block's own id.
        /// </summary>
        [Fact]
        public void CallbackNamesCarryEachBlocksOwnIdAndTurnPollingOff()
        {
            var project = new EcuProject();
            var behavior = project.AddSwc("Swc");
            project.AddNeed(behavior, "First", 1, "NvMNotifyInitBlock");
            project.AddNeed(behavior, "Second", 1, "NvMNotifyInitBlock", "NvMNotifyJobFinished");

            var module = project.GenerateConfig();

            Assert.Equal(("NvM_InitBlockCallbackFunction2", null), (Block(module, 2).NvmInitBlockCallback, Block(module, 2).NvmSingleBlockCallback));
            Assert.Equal(("NvM_InitBlockCallbackFunction3", "NvM_SingleBlockCallbackFunction3"), (Block(module, 3).NvmInitBlockCallback, Block(module, 3).NvmSingleBlockCallback));
            Assert.False(module.NvmCommon.NvmPollingMode);
        }

        [Fact]
        public void ReadAllSelectsBlocksWithARamBlockThatAreNoDatasets()
        {
            var project = new EcuProject();
            var behavior = project.AddSwc("Swc");
            project.AddNeed(behavior, "Mirrored", 1).MirrorBlock = new PerInstanceMemoryValue("Ram");
            project.AddNeed(behavior, "MirroredDataset", 3).MirrorBlock = new PerInstanceMemoryValue("DatasetRam");
            project.AddNeed(behavior, "NoRam", 1);

            var module = project.GenerateConfig();

            // Expected in order: the two fixed blocks, Mirrored (RAM and native), MirroredDataset
            // (RAM but 3 datasets, so left out) and NoRam (no RAM block, so left out).
            Assert.Equal(new[] { true, true, true, false, false }, module.NvmBlockDescriptor.Select(b => b.NvmSelectBlockForReadall));
        }

        /// <summary>
        /// The plug-in is loaded from a copy of every DLL in a folder whose name holds spaces, '#'
        /// and "%41". The resource path it registers must match that folder exactly, with "%41"
        /// left as written.
        /// </summary>
        [Fact]
        public void MessageResourcesAreRegisteredFromAPluginFolderWithSpacesAndEscapedCharacters()
        {
            string folder = Path.Combine(Path.GetTempPath(), "NvM plug-in #1 %41");
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }

            // The new AppDomain has fresh static state, so this is the only registration in it.
            // Its result comes back through SetData and GetData, because the stub's static list
            // belongs to that domain.
            var domain = AppDomain.CreateDomain("Plug-in folder", null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                domain.DoCallBack(GenerateWithoutConfiguration);
                Assert.Equal(folder, domain.GetData("ResourcePath"));
            }
            finally
            {
                // The domain is unloaded before the folder is deleted, because its loaded
                // assemblies keep the copied files open.
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Runs inside the new domain through DoCallBack. Single asserts that exactly one resource
        /// path was registered there, even though there is no configuration to work on.
        /// </summary>
        private static void GenerateWithoutConfiguration()
        {
            NvmConfig.GenerateConfig(null, PluginMessageMode.Test);
            AppDomain.CurrentDomain.SetData("ResourcePath", torneTec.SystemDesk.Core.MessageForwarder.ResourcePaths.Single());
        }

        [Fact]
        public void NoConfigurationIsReported()
        {
            Log.Clear();

            // A null configuration gives null and one NvmNotSelectedErrorMessage.
            Assert.Null(NvmConfig.GenerateConfig(null, PluginMessageMode.Test));
            Assert.IsType<NvmNotSelectedErrorMessage>(Log.Single());
        }

        /// <summary>
        /// In mode None the run asks a Yes/No question. The Display stub reads the answer from
        /// Console.In, and any answer but "y" counts as No.
        /// </summary>
        [Fact]
        public void AnInteractiveRunAnsweredNoIsCancelled()
        {
            var project = new EcuProject();
            project.AddNeed(project.AddSwc("Swc"), "Need", 1);
            var input = Console.In;
            Console.SetIn(new StringReader("n\n"));
            try
            {
                Assert.Null(project.GenerateConfig(PluginMessageMode.None));
            }
            finally
            {
                // Console.In is put back even if the assertion fails, so later tests do not read
                // from this reader.
                Console.SetIn(input);
            }

            // GenerateConfig cleared the log first, so it holds only the existence warning
            // followed by the cancel warning.
            Assert.Equal(new[] { typeof(ExistConfigWarningMessage), typeof(CancelConfigWarningMessage) }, Log.Select(m => m.GetType()));
        }
    }
}
