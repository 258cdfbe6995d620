namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    using torneTec.SystemDesk.Components.AutomationFacade;

    /// <summary>
    /// Represents a pair for Atomic Software Component and Service Need objects
    /// </summary>
    internal class PairAtomicSwcServiceNeed
    {
        /// <summary>
        /// Private so that pairs are created only through CreateNew, which rejects null halves.
        /// </summary>
        private PairAtomicSwcServiceNeed(ISwcNvBlockNeedValue serviceNeed, IAtomicSoftwareComponentValue atomicSWC)
        {
            this.ServiceNeed = serviceNeed;
            this.AtomicSWC = atomicSWC;
        }

        /// <summary>
        /// Gets the Service Need instance
        /// </summary>
        public ISwcNvBlockNeedValue ServiceNeed { get; private set; }

        /// <summary>
        /// Gets the Atomic SWC instance
        /// </summary>
        public IAtomicSoftwareComponentValue AtomicSWC { get; private set; }

        /// <summary>
        /// Creates a new pair from service need and atomic SWC
        /// </summary>
        /// <param name="serviceNeed">The service need</param>
        /// <param name="atomicSWC">The atomic SWC</param>
        /// <returns>A new pair</returns>
        public static PairAtomicSwcServiceNeed CreateNew(ISwcNvBlockNeedValue serviceNeed, IAtomicSoftwareComponentValue atomicSWC)
        {
            // Null instead of an exception lets callers treat an incomplete pair as no need found.
            if (serviceNeed == null || atomicSWC == null)
            {
                return null;
            }

            return new PairAtomicSwcServiceNeed(serviceNeed, atomicSWC);
        }
    }
}
