// Tests set the program's global settings (Renritia.Common.Members, Utilities), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
