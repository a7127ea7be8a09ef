using Xunit;

// The tests share the application singleton (licence manager, event aggregator).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
