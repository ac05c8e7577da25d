using Xunit;

// Engine state is global to the process, so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
