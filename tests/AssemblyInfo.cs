using Xunit;

// The engine stand-in is one player with one scene at a time, as Unity is: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
