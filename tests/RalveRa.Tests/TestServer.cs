using System;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One stand-in server for all tests, on a free loopback port that CLINICAL6_API_ROOT points the app at.
static class TestServer
{
    static readonly Lazy<Server> Started = new Lazy<Server>(() =>
    {
        var server = Server.Start();
        Environment.SetEnvironmentVariable("CLINICAL6_API_ROOT", server.ApiRoot);
        return server;
    });

    public static Server Instance => Started.Value;

    public static Phone Launch()
    {
        _ = Instance;
        return Phone.Launch();
    }

    // Waits for what the app sends without waiting for it.
    public static void WaitFor(Func<bool> condition)
    {
        for (var tries = 0; tries < 100 && !condition(); tries++)
            Thread.Sleep(50);
        Assert.True(condition());
    }
}
