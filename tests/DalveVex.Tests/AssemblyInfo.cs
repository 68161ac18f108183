using Xunit;

// WinForms under Mono is not thread-safe, and the engine keeps static state (Db, Sign's selection).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
