// Stand-in for the host's API (the AUTOSAR ECU configuration tool that loads the plug-in):
// its messages, message log and dialogs, kept in memory and on the console.
namespace torneTec.SystemDesk.Core
{
    using System;
    using System.Collections.Generic;
    using torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport;

    /// <summary>Severity of a message; the plug-in names each value in two ways.</summary>
    public enum Severity
    {
        SevInfo, Info = SevInfo,
        SevWarning, Warning = SevWarning,
        SevError, Error = SevError,
    }

    /// <summary>How a message is shown; the plug-in names each value in two ways.</summary>
    public enum DialogFormat
    {
        DfrNoBoxButProgressView, Log = DfrNoBoxButProgressView,
        DfrMessageBox, Show = DfrMessageBox,
        DfrYesNoIsDefaultNo, ShowYesNoDialog = DfrYesNoIsDefaultNo,
    }

    public enum DialogResultCode
    {
        Ok,
        Yes,
        No,
    }

    /// <summary>A message of the host: its identity, format and parameters.</summary>
    public class RawMessage
    {
        private readonly List<string> parameters = new List<string>();

        public RawMessage(Severity severity)
        {
            this.Severity = severity;
        }

        public Severity Severity { get; }

        public string ModuleName { get; set; }

        public int MainModuleNumber { get; set; }

        public int SubModuleNumber { get; set; }

        public int MessageCode { get; set; }

        public DialogFormat DialogFormat { get; set; }

        public IList<string> Parameters => this.parameters;

        public void AddParameter(string text)
        {
            this.parameters.Add(text);
        }

        public void AddParameter(string text, string link)
        {
            this.parameters.Add(text + " <" + link + ">");
        }

        /// <summary>Puts the message into the host's message log.</summary>
        public RawMessage Submit()
        {
            MessageLog.Messages.Add(this);
            return this;
        }

        /// <summary>Shows the message; a Yes/No question reads its answer from standard input.</summary>
        public MessageHelper.DisplayedMessageAdapter Display()
        {
            Console.WriteLine("[dialog] " + this);
            var result = DialogResultCode.Ok;
            if (this.DialogFormat == DialogFormat.DfrYesNoIsDefaultNo)
            {
                Console.Write("Yes/No (default No)? ");
                string answer = Console.In.ReadLine();
                result = answer != null && answer.Trim().Equals("y", StringComparison.OrdinalIgnoreCase) ? DialogResultCode.Yes : DialogResultCode.No;
                Console.WriteLine(result);
            }

            return new MessageHelper.DisplayedMessageAdapter(result);
        }

        public override string ToString()
        {
            string severity = this.Severity == Severity.SevError ? "Error" : this.Severity == Severity.SevWarning ? "Warning" : "Info";
            return $"{severity} {this.ModuleName} {this.MainModuleNumber}-{this.SubModuleNumber}-{this.MessageCode} {this.GetType().Name}: {string.Join(", ", this.parameters)}";
        }
    }

    /// <summary>The host's message log: every submitted message, in order.</summary>
    public static class MessageLog
    {
        public static List<RawMessage> Messages { get; } = new List<RawMessage>();
    }

    /// <summary>Passes messages on to the host: the folders holding message texts, and links in parameters.</summary>
    public static class MessageForwarder
    {
        public static List<string> ResourcePaths { get; } = new List<string>();

        public static void AddResourcePath(string path)
        {
            ResourcePaths.Add(path);
        }

        public static string EncodeParameterLinkInfo(string kind, object target)
        {
            return kind + ":" + ((target as Components.AutomationFacade.IValue)?.Name ?? target?.ToString());
        }
    }
}

namespace torneTec.SystemDesk.Libraries.EcuConfigurationServices.WrapperEntityImportExport
{
    using torneTec.SystemDesk.Core;

    public static class MessageHelper
    {
        /// <summary>The answer given to a shown message.</summary>
        public class DisplayedMessageAdapter
        {
            public DisplayedMessageAdapter(DialogResultCode dialogResult) => this.DialogResult = dialogResult;

            public DialogResultCode DialogResult { get; }
        }
    }
}
