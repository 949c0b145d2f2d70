// Stand-in entry point; filled in by the part that needs it.
internal static class Program { private static int Main(string[] args) { return 0; } }
