using Xunit;

// The ACBC build code keeps the respondent being coded in static fields, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
