using Xunit;

// The forms of these tests share one X display connection; Mono's WinForms is not safe to drive
// from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
