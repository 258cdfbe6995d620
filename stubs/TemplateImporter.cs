// Stand-in for the host's API (the AUTOSAR ECU configuration tool that loads the plug-in):
// the host's import of a component template, reading the few ARXML elements that a template holds.
namespace torneTec.SystemDesk.Components.AutomationFacade
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using torneTec.CmnEcuConfigBaseServices;

    public static class TemplateImporter
    {
        /// <summary>
        /// Matches ImportTemplateDelegate: adds the components of the ARXML file named by
        /// parameters["TemplateFileName"] to the ECU software composition of the configuration.
        /// </summary>
        public static void ImportTemplate(IModuleConfiguration configuration, Dictionary<string, string> parameters, PluginMessageMode pluginMessageMode)
        {
            var ecuConfiguration = (EcuConfiguration)((IValue)configuration.Parent).Parent;
            var elements = XDocument.Load(parameters["TemplateFileName"]).Descendants().ToList();
            var interfaces = elements.Where(e => e.Name.LocalName == "CLIENT-SERVER-INTERFACE")
                .ToDictionary(ShortName, e => e.Descendants().Where(o => o.Name.LocalName == "CLIENT-SERVER-OPERATION").Select(ShortName).ToArray());
            foreach (var component in elements.Where(e => e.Name.LocalName.EndsWith("SW-COMPONENT-TYPE")))
            {
                var swc = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add(new AtomicSoftwareComponentValue(ShortName(component)));
                foreach (var port in component.Descendants().Where(e => e.Name.LocalName == "P-PORT-PROTOTYPE" || e.Name.LocalName == "R-PORT-PROTOTYPE"))
                {
                    string reference = port.Descendants().FirstOrDefault(e => e.Name.LocalName.EndsWith("-INTERFACE-TREF"))?.Value ?? string.Empty;
                    string interfaceName = reference.Substring(reference.LastIndexOf('/') + 1);
                    var interfaceValue = interfaces.TryGetValue(interfaceName, out string[] operations) ? new ClientServerInterfaceValue(interfaceName, operations) : new Value(interfaceName);
                    swc.Ports.Add(new PortValue(ShortName(port), interfaceValue));
                }

                string behaviorName = component.Descendants().Where(e => e.Name.LocalName == "SWC-INTERNAL-BEHAVIOR").Select(ShortName).FirstOrDefault() ?? swc.Name + "_InternalBehavior";
                string implementationName = elements.Where(e => e.Name.LocalName == "SWC-IMPLEMENTATION"
                    && e.Descendants().Any(r => r.Name.LocalName == "BEHAVIOR-REF" && r.Value.EndsWith("/" + behaviorName))).Select(ShortName).FirstOrDefault();
                var behavior = swc.InternalBehaviors.Add(new InternalBehaviorValue(behaviorName));
                behavior.Implementations.Add(new ImplementationValue(implementationName ?? swc.Name + "_Implementation"));
            }
        }

        private static string ShortName(XElement element) => element.Elements().FirstOrDefault(e => e.Name.LocalName == "SHORT-NAME")?.Value;
    }
}
