using Xunit;

// The tests share one database, one registry and one display: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
