// The screens share one display and Application.OpenForms: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
