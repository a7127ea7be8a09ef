using Xunit;

// The ACBC coding keeps its settings in static fields, so estimations run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
