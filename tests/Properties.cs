// The plug-in keeps its state in static fields and the host's message log is shared, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
