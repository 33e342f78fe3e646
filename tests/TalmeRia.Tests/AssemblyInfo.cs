using Xunit;

// The program keeps process-wide state (working folder, settings singleton, job state), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
