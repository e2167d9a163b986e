// Stands in for the employer's server, which can't be had: the host of its /json/mobile/ API.
// `dotnet run --project stubs/Server` listens on http://127.0.0.1:5080 unless --urls says otherwise.
// Tests start it in-process with StubServer.Start() and flip switches on StubServer.State.
using System.Buffers;
using System.Collections.Concurrent;
using System.Text;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace NordaTia.Server;

public static class Program
{
    public static void Main(string[] args) => Build(args).Run();

    /// <summary>Builds the server over the given state (a fresh one from seed.json when null);
    /// quiet leaves out the start-up lines.</summary>
    public static WebApplication Build(string[] args, ServerState state = null, bool quiet = false)
    {
        state ??= ServerState.Load();
        var b = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        if (string.IsNullOrEmpty(b.Configuration["urls"])) b.WebHost.UseUrls("http://127.0.0.1:5080");
        b.Logging.ClearProviders().AddSimpleConsole(o => o.SingleLine = true)
            .SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", quiet ? LogLevel.Warning : LogLevel.Information);
        b.Services.AddSingleton(state);

        // Maintenance answers "HTTP/1.1 503 " with an empty reason phrase (the client looks for
        // "(503) ."), which Kestrel's HTTP layer can't write, so it is written on the raw connection.
        var open = new ConcurrentDictionary<string, ConnectionContext>();
        state.MaintenanceChanged += on => { if (on) foreach (var c in open.Values) c.Abort(); };
        b.WebHost.ConfigureKestrel(k => k.ConfigureEndpointDefaults(lo => lo.Use(next => async conn =>
        {
            if (state.Maintenance) { await Unavailable(conn); return; }
            open[conn.ConnectionId] = conn;
            try { await next(conn); } finally { open.TryRemove(conn.ConnectionId, out _); }
        })));

        var app = b.Build();
        app.Use(async (ctx, next) =>
        {
            if (!state.Maintenance) { await next(); return; }
            ctx.Response.Headers.Connection = "close";
            ctx.Response.StatusCode = 503;
        });
        app.MapGet("/", () => Results.Text("NordaTia server stand-in\n"));
        app.MapGet("/views/{**page}", (string page) => Results.Content($"<html><body><h1>{System.Net.WebUtility.HtmlEncode(page)}</h1><p>NordaTia server stand-in page.</p></body></html>", "text/html"));
        Routes.MapAccount(app);
        Routes.MapShifts(app);
        Routes.MapMessages(app);
        Routes.MapTime(app);
        return app;
    }

    static async Task Unavailable(ConnectionContext conn)
    {
        var input = conn.Transport.Input;
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(2));
        try
        {
            while (true)
            {
                var r = await input.ReadAsync(cts.Token);
                bool done = Encoding.ASCII.GetString(r.Buffer.ToArray()).Contains("\r\n\r\n") || r.IsCompleted;
                input.AdvanceTo(done ? r.Buffer.End : r.Buffer.Start, r.Buffer.End);
                if (done) break;
            }
        }
        catch (OperationCanceledException) { }
        await conn.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 503 \r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
        // Read what is left of a request body for a moment, so closing does not reset the connection.
        using var drain = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));
        try { while (true) { var r = await input.ReadAsync(drain.Token); input.AdvanceTo(r.Buffer.End); if (r.IsCompleted) break; } }
        catch (OperationCanceledException) { }
    }
}

/// <summary>The server started in-process, for tests: <c>var s = StubServer.Start();</c> then point the
/// app at <c>s.Url</c>, flip switches on <c>s.State</c> and <c>s.Stop()</c> at the end.</summary>
public sealed class StubServer : IDisposable
{
    public ServerState State { get; }
    public WebApplication App { get; }
    /// <summary>Base URL, e.g. http://127.0.0.1:49152 (no trailing slash).</summary>
    public string Url { get; }

    StubServer(ServerState state, WebApplication app, string url) { State = state; App = app; Url = url; }

    /// <summary>Starts on 127.0.0.1:port; port 0 picks a free one. Each start has a fresh state from seed.json.</summary>
    public static StubServer Start(int port = 0, ServerState state = null)
    {
        state ??= ServerState.Load();
        var app = Program.Build(["--urls", $"http://127.0.0.1:{port}"], state, quiet: true);
        app.StartAsync().GetAwaiter().GetResult();
        var url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
        return new StubServer(state, app, url);
    }

    bool stopped;

    public void Stop()
    {
        if (stopped) return;
        stopped = true;
        App.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)App).Dispose();
    }

    public void Dispose() => Stop();
}
