using Xunit;

// The engine stand-in has one frame loop and one set of scene objects per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
