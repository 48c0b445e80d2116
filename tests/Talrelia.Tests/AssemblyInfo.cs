using Xunit;

// The audio tests share the in-process hub's one state, and change its settings while they run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
