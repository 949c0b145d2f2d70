// The client side (SyraNor.Parametros, MDIPrincipal) is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
