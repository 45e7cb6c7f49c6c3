// xunit.console runs the tests; this entry point only lets `dotnet run` start it.
static class Program { static void Main() { } }
