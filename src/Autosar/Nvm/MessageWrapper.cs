namespace torneTec.SystemDesk.Plugins.BasicSw.Autosar.Nvm
{
    using System.Reflection;
    using torneTec.CmnEcuConfigBaseServices.Messages;
    using torneTec.SystemDesk.Core;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport;

    /// <summary>
    /// Process-wide message gate; the interactive flag can change on every Init call, but the
    /// resource path is registered only once.
    /// </summary>
    internal static class MessageWrapper
    {
        private static bool _runsInteractive;
        private static bool initialized;

        /// <summary>
        /// Gets a value indicating whether messages shall be shown in the SystemDesk dialog
        /// </summary>
        public static bool RunsInteractive
        {
            get
            {
                return _runsInteractive;
            }
        }

        public static void Init(bool runsInteractive)
        {
            _runsInteractive = runsInteractive;
            // Guard so repeated plugin runs do not add the same resource path to the forwarder
            // again.
            if (!initialized)
            {
                initialized = true;
                // The escaped code base is a file URI, so it is parsed before its folder is taken,
                // and the folder's local path is passed on instead of the raw URI text.
                string pluginDir = System.IO.Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath);
                if (!string.IsNullOrEmpty(pluginDir))
                {
                    MessageForwarder.AddResourcePath(pluginDir);
                }
            }
        }

        /// <summary>
        /// Returns the displayed adapter only in interactive mode; otherwise the message is
        /// submitted without display and callers get null.
        /// </summary>
        public static MessageHelper.DisplayedMessageAdapter Submit(RawMessage message)
        {
            if (_runsInteractive)
            {
                return message.Submit().Display();
            }
            else
            {
                message.Submit();
            }
            return null;
        }

        public static MessageHelper.DisplayedMessageAdapter Submit(IMessage message)
        {
            return Submit(message.ToRawMessage());
        }
    }
}
