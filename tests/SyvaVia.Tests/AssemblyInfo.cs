using Xunit;

// The tests share the application domain's DataDirectory (the SQL Server stand-in's folder).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
