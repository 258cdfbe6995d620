// Stand-in for the host's API (the AUTOSAR ECU configuration tool that loads the plug-in):
// its automation object model, kept in memory. Each value knows its parent; collections are values too.
namespace torneTec.SystemDesk.Components.AutomationFacade
{
    using System.Collections.Generic;
    using System.Linq;

    public interface IValue
    {
        string Name { get; }

        object Parent { get; }
    }

    public interface IApplication : IValue
    {
        string ApplicationRootDir { get; }
    }

    public interface IArSystem : IValue
    {
        void SynchronizeWithLibrary();
    }

    public interface IHardwareTopologyValue : IValue { }

    public interface IEcuInstanceValues : IValue { }

    public interface IEcuInstanceValue : IValue { }

    public interface IEcuConfigurations : IValue { }

    public interface IEcuConfiguration : IValue
    {
        IApplication Root { get; }

        EcuSoftwareComposition EcuSWComposition { get; }

        IEnumerable<IAtomicSoftwareComponentValue> GetAllSoftwareComponents();

        IInternalBehaviorValue GetSelectedInternalBehavior(IAtomicSoftwareComponentValue component);

        IImplementationValue GetSelectedImplementation(IAtomicSoftwareComponentValue component);
    }

    public interface IModuleConfigurations : IValue { }

    public interface IModuleConfiguration : IValue
    {
        string DefinitionFilename { get; }

        string DefinitionReference { get; }

        Values<ICustomStringAttribute> CustomStringAttributes { get; }
    }

    public interface ICustomStringAttribute
    {
        string AttributeValue { get; }
    }

    public interface IEcuSoftwareComposition : IValue
    {
        Values<IAtomicSoftwareComponentValue> AtomicSoftwareComponents { get; }
    }

    public interface IAtomicSoftwareComponentValue : IValue
    {
        Values<IPortValue> Ports { get; }
    }

    public interface IPortValue : IValue
    {
        IValue Interface { get; }
    }

    public interface IClientServerInterfaceValue : IValue
    {
        Values<IOperationValue> Operations { get; }

        IClientServerInterfaceType LibraryElementLink { get; }
    }

    public interface IOperationValue : IValue { }

    public interface IInternalBehaviorValue : IValue
    {
        Values<IValue> ServiceNeeds { get; }

        PortArgumentListValues PortArgumentLists { get; }
    }

    public interface IImplementationValues : IValue { }

    public interface IImplementationValue : IValue { }

    public interface IIBCalPrmValue : IValue { }

    public interface IPerInstanceMemoryValue : IValue { }

    public enum NvBlockNeedsWritingPriority
    {
        Low,
        Medium,
        High,
    }

    public enum NvBlockNeedsReliability
    {
        Low,
        Medium,
        Hight,
    }

    public interface ISwcNvBlockNeedValue : IValue
    {
        int NumberDataSets { get; }

        long BlockSize { get; }

        IIBCalPrmValue DefaultBlock { get; }

        IPerInstanceMemoryValue MirrorBlock { get; }

        bool ResistantToChangedSw { get; }

        bool WriteOnlyOnce { get; }

        NvBlockNeedsWritingPriority WritingPriority { get; }

        NvBlockNeedsReliability Reliability { get; }

        Values<IRoleBasedRequiredPortAssignmentValue> ServiceCallPorts { get; }

        Values<IRoleBasedProvidedPortAssignmentValue> CallBackPorts { get; }
    }

    public interface IRoleBasedRequiredPortAssignmentValue : IValue
    {
        IValue ReferencedInterface { get; }
    }

    public interface IRoleBasedProvidedPortAssignmentValue : IValue
    {
        IValue ReferencedInterface { get; }
    }

    // Library and package types: declared for the plug-in's library helpers, which no job runs.
    public interface IClientServerInterfaceType : IValue { }

    public interface IDataType : IValue { }

    public interface IAtomicSoftwareComponentType : IValue { }

    public interface IProjectLibrary : IValue
    {
        Values<ILibraryFolder> Folders { get; }
    }

    public interface ILibraryFolder : IValue
    {
        Values<ILibraryFolder> Folders { get; }

        Values<IAtomicSoftwareComponentType> AtomicSoftwareComponents { get; }

        Values<IDataType> DataTypes { get; }
    }

    public interface IPackage : IValue
    {
        Values<IPackage> Packages { get; }

        Values<IPackageGroup> Groups { get; }
    }

    public interface IPackageGroup : IValue
    {
        string AutosarFile { get; }

        Values<IPackageElement> PackageElements { get; }
    }

    public interface IPackageElement : IValue
    {
        object AssociatedElement { get; }
    }

    public interface IPortArgumentListValue : IValue
    {
        IClientServerInterfaceValue Interface { get; }

        ArgumentValues Arguments { get; }
    }

    public interface IDataTypeAssociatedConstantValue : IValue
    {
        double Constant { get; set; }

        void AddDataType(IDataType dataType);
    }

    /// <summary>An element of the model, named, under its parent.</summary>
    public class Value : IValue
    {
        public Value(string name = null)
        {
            this.Name = name;
        }

        public string Name { get; set; }

        public object Parent { get; set; }

        /// <summary>The nearest ancestor of the given type, or null.</summary>
        public T Ancestor<T>() where T : class
        {
            object current = this.Parent;
            while (current != null && !(current is T))
            {
                current = (current as IValue)?.Parent;
            }

            return current as T;
        }
    }

    /// <summary>The values that a model element holds, found by name.</summary>
    public class Values<T> : Value where T : class
    {
        private readonly List<T> items = new List<T>();

        public Values(object parent, IEnumerable<T> items = null)
        {
            this.Parent = parent;
            this.items.AddRange(items ?? Enumerable.Empty<T>());
        }

        public IEnumerable<T> Elements => this.items;

        public int Count => this.items.Count;

        [System.Runtime.CompilerServices.IndexerName("ByName")]
        public T this[string name] => this.Item(name);

        public T Item(string name) => this.items.FirstOrDefault(item => (item as IValue)?.Name == name);

        public TItem Add<TItem>(TItem item) where TItem : T
        {
            this.items.Add(item);
            if (item is Value value)
            {
                value.Parent = this;
            }

            return item;
        }

        public bool Remove(T item) => this.items.Remove(item);
    }

    public class Application : Value, IApplication
    {
        public Application(string name, string applicationRootDir) : base(name) => this.ApplicationRootDir = applicationRootDir;

        public string ApplicationRootDir { get; set; }
    }

    public class ArSystem : Value, IArSystem
    {
        public ArSystem(string name, IApplication application) : base(name)
        {
            this.Parent = application;
            this.HardwareTopology = new HardwareTopologyValue("HardwareTopology") { Parent = this };
        }

        public HardwareTopologyValue HardwareTopology { get; }

        public int Synchronizations { get; private set; }

        public void SynchronizeWithLibrary() => this.Synchronizations++;
    }

    public class HardwareTopologyValue : Value, IHardwareTopologyValue
    {
        public HardwareTopologyValue(string name) : base(name) => this.EcuInstances = new EcuInstanceValues(this);

        public EcuInstanceValues EcuInstances { get; }
    }

    public class EcuInstanceValues : Values<IEcuInstanceValue>, IEcuInstanceValues
    {
        public EcuInstanceValues(object parent) : base(parent) { }
    }

    public class EcuInstanceValue : Value, IEcuInstanceValue
    {
        public EcuInstanceValue(string name) : base(name) => this.EcuConfigurations = new EcuConfigurations(this);

        public EcuConfigurations EcuConfigurations { get; }
    }

    public class EcuConfigurations : Values<IEcuConfiguration>, IEcuConfigurations
    {
        public EcuConfigurations(object parent) : base(parent) { }
    }

    public class EcuConfiguration : Value, IEcuConfiguration
    {
        public EcuConfiguration(string name) : base(name)
        {
            this.ModuleConfigurations = new ModuleConfigurations(this);
            this.EcuSWComposition = new EcuSoftwareComposition("EcuSWComposition") { Parent = this };
            this.Tasks = new Values<TaskValue>(this);
        }

        public IApplication Root => this.Ancestor<IApplication>();

        public ModuleConfigurations ModuleConfigurations { get; }

        public EcuSoftwareComposition EcuSWComposition { get; }

        public Values<TaskValue> Tasks { get; }

        public IEnumerable<IAtomicSoftwareComponentValue> GetAllSoftwareComponents() => this.EcuSWComposition.AtomicSoftwareComponents.Elements;

        /// <summary>The component's first internal behaviour is the selected one.</summary>
        public IInternalBehaviorValue GetSelectedInternalBehavior(IAtomicSoftwareComponentValue component) =>
            ((AtomicSoftwareComponentValue)component).InternalBehaviors.Elements.FirstOrDefault();

        public IImplementationValue GetSelectedImplementation(IAtomicSoftwareComponentValue component) =>
            ((InternalBehaviorValue)this.GetSelectedInternalBehavior(component))?.Implementations.Elements.FirstOrDefault();
    }

    public class ModuleConfigurations : Values<IModuleConfiguration>, IModuleConfigurations
    {
        public ModuleConfigurations(object parent) : base(parent) { }
    }

    /// <summary>A module's configuration; the module that the host applied to it gives its attributes and parameters.</summary>
    public class ModuleConfiguration : Value, IModuleConfiguration
    {
        public ModuleConfiguration(string name, string definitionReference, string definitionFilename = null) : base(name)
        {
            this.DefinitionReference = definitionReference;
            this.DefinitionFilename = definitionFilename;
        }

        public string DefinitionFilename { get; }

        public string DefinitionReference { get; }

        public CmnEcuConfigBaseServices.IModule Module { get; private set; }

        public Values<ICustomStringAttribute> CustomStringAttributes =>
            this.Module == null ? null : new Values<ICustomStringAttribute>(this, this.Module.CustomStringAttributes);

        public void Apply(CmnEcuConfigBaseServices.IModule module) => this.Module = module;
    }

    public class EcuSoftwareComposition : Value, IEcuSoftwareComposition
    {
        public EcuSoftwareComposition(string name) : base(name)
        {
            this.AtomicSoftwareComponents = new Values<IAtomicSoftwareComponentValue>(this);
            this.Connections = new Values<BswConnectionValue>(this);
        }

        public Values<IAtomicSoftwareComponentValue> AtomicSoftwareComponents { get; }

        public Values<BswConnectionValue> Connections { get; }
    }

    public class AtomicSoftwareComponentValue : Value, IAtomicSoftwareComponentValue
    {
        public AtomicSoftwareComponentValue(string name) : base(name)
        {
            this.Ports = new Values<IPortValue>(this);
            this.InternalBehaviors = new Values<IInternalBehaviorValue>(this);
        }

        public Values<IPortValue> Ports { get; }

        public Values<IInternalBehaviorValue> InternalBehaviors { get; }
    }

    /// <summary>A port; its interface value lies under it.</summary>
    public class PortValue : Value, IPortValue
    {
        public PortValue(string name, Value interfaceValue) : base(name)
        {
            this.Interface = interfaceValue;
            if (interfaceValue != null)
            {
                interfaceValue.Parent = this;
            }
        }

        public IValue Interface { get; }
    }

    public class ClientServerInterfaceValue : Value, IClientServerInterfaceValue
    {
        public ClientServerInterfaceValue(string name, params string[] operations) : base(name)
        {
            this.Operations = new Values<IOperationValue>(this);
            foreach (string operation in operations)
            {
                this.Operations.Add(new OperationValue(operation));
            }
        }

        public Values<IOperationValue> Operations { get; }

        public IClientServerInterfaceType LibraryElementLink { get; set; }
    }

    public class OperationValue : Value, IOperationValue
    {
        public OperationValue(string name) : base(name) { }
    }

    public class InternalBehaviorValue : Value, IInternalBehaviorValue
    {
        public InternalBehaviorValue(string name) : base(name)
        {
            this.ServiceNeeds = new Values<IValue>(this);
            this.Implementations = new ImplementationValues(this);
            this.Runnables = new Values<RunnableValue>(this);
            this.PortArgumentLists = new PortArgumentListValues(this);
        }

        public Values<IValue> ServiceNeeds { get; }

        public ImplementationValues Implementations { get; }

        public Values<RunnableValue> Runnables { get; }

        public PortArgumentListValues PortArgumentLists { get; }
    }

    public class ImplementationValues : Values<IImplementationValue>, IImplementationValues
    {
        public ImplementationValues(object parent) : base(parent) { }
    }

    public class ImplementationValue : Value, IImplementationValue
    {
        public ImplementationValue(string name) : base(name) { }
    }

    public class IBCalPrmValue : Value, IIBCalPrmValue
    {
        public IBCalPrmValue(string name) : base(name) { }
    }

    public class PerInstanceMemoryValue : Value, IPerInstanceMemoryValue
    {
        public PerInstanceMemoryValue(string name) : base(name) { }
    }

    public class SwcNvBlockNeedValue : Value, ISwcNvBlockNeedValue
    {
        public SwcNvBlockNeedValue(string name) : base(name)
        {
            this.ServiceCallPorts = new Values<IRoleBasedRequiredPortAssignmentValue>(this);
            this.CallBackPorts = new Values<IRoleBasedProvidedPortAssignmentValue>(this);
        }

        public int NumberDataSets { get; set; }

        public long BlockSize { get; set; }

        public IIBCalPrmValue DefaultBlock { get; set; }

        public IPerInstanceMemoryValue MirrorBlock { get; set; }

        public bool ResistantToChangedSw { get; set; }

        public bool WriteOnlyOnce { get; set; }

        public NvBlockNeedsWritingPriority WritingPriority { get; set; }

        public NvBlockNeedsReliability Reliability { get; set; }

        public Values<IRoleBasedRequiredPortAssignmentValue> ServiceCallPorts { get; }

        public Values<IRoleBasedProvidedPortAssignmentValue> CallBackPorts { get; }
    }

    /// <summary>Assigns a port of the component to a role of a service need, through the port's interface.</summary>
    public class PortAssignmentValue : Value, IRoleBasedRequiredPortAssignmentValue, IRoleBasedProvidedPortAssignmentValue
    {
        public PortAssignmentValue(string role, IValue referencedInterface) : base(role) => this.ReferencedInterface = referencedInterface;

        public IValue ReferencedInterface { get; }
    }

    public class RunnableValue : Value
    {
        public RunnableValue(string name) : base(name) { }
    }

    public class TaskValue : Value
    {
        public TaskValue(string name) : base(name) { }

        public List<RunnableValue> Runnables { get; } = new List<RunnableValue>();

        public double SampleTime { get; set; }
    }

    /// <summary>A connection between a port of a basic software component and an application's port.</summary>
    public class BswConnectionValue : Value
    {
        public BswConnectionValue(string name, IPortValue bswPort, IPortValue applicationPort) : base(name)
        {
            this.BswPort = bswPort;
            this.ApplicationPort = applicationPort;
        }

        public IPortValue BswPort { get; }

        public IPortValue ApplicationPort { get; }
    }

    public class ParameterValue
    {
        public ParameterValue(string valueString) => this.ValueString = valueString;

        public string ValueString { get; }
    }

    public class PortArgumentListValues : Values<IPortArgumentListValue>
    {
        public PortArgumentListValues(object parent) : base(parent) { }

        public IPortArgumentListValue Add(IClientServerInterfaceValue csInterface) => this.Add(new PortArgumentListValue(csInterface));
    }

    public class PortArgumentListValue : Value, IPortArgumentListValue
    {
        public PortArgumentListValue(IClientServerInterfaceValue csInterface) : base(csInterface.Name)
        {
            this.Interface = csInterface;
            this.Arguments = new ArgumentValues(this);
        }

        public IClientServerInterfaceValue Interface { get; }

        public ArgumentValues Arguments { get; }
    }

    public class ArgumentValues : Values<IDataTypeAssociatedConstantValue>
    {
        public ArgumentValues(object parent) : base(parent) { }

        public IDataTypeAssociatedConstantValue Add(string name) => this.Add(new DataTypeAssociatedConstantValue(name));
    }

    public class DataTypeAssociatedConstantValue : Value, IDataTypeAssociatedConstantValue
    {
        public DataTypeAssociatedConstantValue(string name) : base(name) { }

        public double Constant { get; set; }

        public List<IDataType> DataTypes { get; } = new List<IDataType>();

        public void AddDataType(IDataType dataType) => this.DataTypes.Add(dataType);
    }
}
