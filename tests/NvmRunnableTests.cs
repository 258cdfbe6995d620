/*
 * Checks that GetDefaultRunnables lists the ten NvM operations in a fixed order, each with the
 * symbol "NvM_" plus its name, and that every call hands out its own collection.
 */
namespace BasicSw.Tests
{
    using System.Linq;
    using torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm;
    using Xunit;

    public class NvmRunnableTests
    {
        [Fact]
        public void DefaultRunnablesAreTheTenOperationsWithTheirSymbols()
        {
            var runnables = NvmRunnable.GetDefaultRunnables();

            string[] operations = { "GetErrorStatus", "SetDataIndex", "GetDataIndex", "SetRamBlockStatus", "ReadBlock", "WriteBlock", "RestoreBlockDefaults", "EraseNvBlock", "InvalidateNvBlock", "SetBlockProtection" };
            Assert.Equal(operations, runnables.Keys.ToArray());
            Assert.All(runnables, pair => Assert.Equal("NvM_" + pair.Key, pair.Value.SymbolName));

            // After removing an entry from the returned dictionary, the next call still gives 10
            // entries.
            runnables.Remove("ReadBlock");
            Assert.Equal(10, NvmRunnable.GetDefaultRunnables().Count);
        }
    }
}
