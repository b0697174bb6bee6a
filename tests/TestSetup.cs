using Xunit;

// The engine stand-in keeps its objects, clock and scenes in static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
