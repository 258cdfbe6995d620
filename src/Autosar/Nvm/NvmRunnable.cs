namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a callable NvM runnable
    /// </summary>
    public class NvmRunnable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NvmRunnable"/> class
        /// </summary>
        /// <param name="symbolName">The symbol name of the runnable</param>
        /// <param name="canbeInvokedConcurrently">Defines if the runnable can be invoked concurrently</param>
        private NvmRunnable(string symbolName, bool canbeInvokedConcurrently)
        {
            this.SymbolName = symbolName;
            this.CanbeInvokedConcurrently = canbeInvokedConcurrently;
        }

        /// <summary>
        /// Gets the symbol name of the runnable
        /// </summary>
        public string SymbolName { get; private set; }

        /// <summary>
        /// Gets a value indicating if the runnable can be invoked concurrently
        /// </summary>
        public bool CanbeInvokedConcurrently { get; private set; }

        /// <summary>
        /// Creates a new <see cref="NvmRunnable"/> object
        /// </summary>
        /// <param name="symbolName">The symbol name of the runnable</param>
        /// <param name="canbeInvokedConcurrently">Defines if the runnable can be invoked concurrently</param>
        /// <returns>A new <see cref="NvmRunnable"/></returns>
        public static NvmRunnable CreateNew(string symbolName, bool canbeInvokedConcurrently)
        {
            return new NvmRunnable(symbolName, canbeInvokedConcurrently);
        }

        /// <summary>
        /// Returns a new dictionary on each call, so callers may modify it without affecting later
        /// calls. Keys are short operation names and values carry the prefixed symbol name.
        /// </summary>
        public static Dictionary<string, NvmRunnable> GetDefaultRunnables()
        {
            return new Dictionary<string, NvmRunnable>()
                {
                    { "GetErrorStatus", NvmRunnable.CreateNew("NvM_GetErrorStatus", true) },
                    { "SetDataIndex", NvmRunnable.CreateNew("NvM_SetDataIndex", true) },
                    { "GetDataIndex", NvmRunnable.CreateNew("NvM_GetDataIndex", true) },
                    { "SetRamBlockStatus", NvmRunnable.CreateNew("NvM_SetRamBlockStatus", true) },
                    { "ReadBlock", NvmRunnable.CreateNew("NvM_ReadBlock", true) },
                    { "WriteBlock", NvmRunnable.CreateNew("NvM_WriteBlock", true) },
                    { "RestoreBlockDefaults", NvmRunnable.CreateNew("NvM_RestoreBlockDefaults", true) },
                    { "EraseNvBlock", NvmRunnable.CreateNew("NvM_EraseNvBlock", true) },
                    { "InvalidateNvBlock", NvmRunnable.CreateNew("NvM_InvalidateNvBlock", true) },
                    { "SetBlockProtection", NvmRunnable.CreateNew("NvM_SetBlockProtection", true) },
                };
        }
    }
}
