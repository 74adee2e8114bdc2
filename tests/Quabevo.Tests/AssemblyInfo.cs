using Xunit;

// The tests share ports, servers, the registry and the databases under the user's folder: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
