// The engine stand-in is one static world, so tests never run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
