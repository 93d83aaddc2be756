// The game keeps its tables, scene and singletons in static state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
