using Xunit;

// The engine stand-in and the program keep static state (objects, scenes, singletons), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
