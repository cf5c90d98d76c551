using Xunit;

// Engine, Lua and singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
