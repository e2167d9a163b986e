// Stands in for the employer's server, which can't be had: the plumbing of its /json/mobile/ routes -
// gzip request bodies, the ep.spring.sessionId session cookie, the licence check and the
// {success, messageList, userControlsDto, data} envelope, always HTTP 200.
using System.Globalization;
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace NordaTia.Server;

public sealed class Reply { public bool Ok; public object Data; public string Code, Text; public string[] Params; }
sealed class Fail(Reply reply) : Exception(reply.Text) { public Reply Reply = reply; }

/// <summary>One request: its body, route and query values, the signed-in employee and the state.</summary>
public sealed class Call
{
    public HttpContext Http; public JsonNode Body; public Employee Me; public ServerState S;
    public string Route(string k) => Http.Request.RouteValues[k]?.ToString();
    public long Id(string k = "id") => long.Parse(Route(k), CultureInfo.InvariantCulture);
    public DateTime Date(string k) => Api.ParseDate(Http.Request.Query[k].ToString() is { Length: > 0 } q ? q : Route(k));
    public string Str(string k) => Str(Body, k);
    public static string Str(JsonNode n, string k) => n?[k] is JsonValue v ? (v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString()) : null;
    public bool Bool(string k) => Bool(Body, k);
    public static bool Bool(JsonNode n, string k) => n?[k] is JsonValue v && v.GetValueKind() == JsonValueKind.True;
    public static long? Long(JsonNode n, string k) => Str(n, k) is { Length: > 0 } s && s != "null" ? long.Parse(s, CultureInfo.InvariantCulture) : null;
}

public static class Api
{
    public const string Cookie = "ep.spring.sessionId";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly JsonSerializerOptions Json = new() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static Reply Ok(object data = null) => new() { Ok = true, Data = data };
    public static Reply Err(int code, string text, params string[] p) =>
        new() { Code = $"EP-{code:D4}", Text = text, Params = p.Length > 0 ? p : null };
    /// <summary>Ends the handler with a business error.</summary>
    public static Exception Fail(int code, string text, params string[] p) => new Fail(Err(code, text, p));

    public static string Dt(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss", Inv);
    public static string Dt(DateTime? d) => d is DateTime v ? Dt(v) : null;
    public static string D(DateTime d) => d.ToString("yyyy-MM-dd", Inv);
    public static string Hm(DateTime d) => d.ToString("HH:mm", Inv);
    public static DateTime ParseDate(string s) => DateTime.Parse(s, Inv, DateTimeStyles.None);
    public static TimeSpan ParseHm(string s) => TimeSpan.ParseExact(s, @"hh\:mm", Inv);

    /// <summary>Maps verb + /json/mobile/route. Without a signed-in session the answer is EP-0020; while the
    /// Mobile-tier subscription is off, EP-0014.</summary>
    public static void Map(WebApplication app, string verb, string route, Func<Call, Reply> handler, bool auth = true)
    {
        app.MapMethods("/json/mobile/" + route, [verb], async (HttpContext ctx, ServerState state) =>
        {
            Stream s = ctx.Request.Body;
            if (ctx.Request.Headers.ContentEncoding.ToString().Contains("gzip", StringComparison.OrdinalIgnoreCase))
                s = new GZipStream(s, CompressionMode.Decompress);
            else if (ctx.Request.Headers.ContentEncoding.ToString().Contains("deflate", StringComparison.OrdinalIgnoreCase))
                s = new DeflateStream(s, CompressionMode.Decompress);
            var bytes = new MemoryStream();
            string unreadable = null;
            try { await s.CopyToAsync(bytes); }
            catch (InvalidDataException e) { unreadable = e.Message; }
            string json;
            lock (state.Sync)
            {
                var sid = ctx.Request.Cookies[Cookie];
                var me = sid != null && state.Sessions.TryGetValue(sid, out var id) ? state.Emp(id) : null;
                Reply reply;
                if (auth && me == null) reply = Err(20, "Session expired");
                else if (auth && !state.MobileSubscription) reply = Err(14, "Your employer has no subscription for the mobile app");
                else if (unreadable != null) reply = Err(400, "Bad request body: " + unreadable);
                else
                {
                    try
                    {
                        var body = bytes.Length > 0 ? JsonNode.Parse(bytes.ToArray()) : null;
                        reply = handler(new Call { Http = ctx, Body = body, Me = me, S = state });
                    }
                    catch (Fail f) { reply = f.Reply; }
                    catch (Exception e)
                    {
                        Console.WriteLine($"[server] {verb} {ctx.Request.Path}: {e.GetType().Name}: {e.Message}");
                        reply = Err(400, "Bad request: " + e.Message);
                    }
                }
                var o = new Dictionary<string, object> { ["success"] = reply.Ok };
                if (!reply.Ok) o["messageList"] = new[] { new { code = reply.Code, text = reply.Text, dataParamValueList = reply.Params } };
                if (reply.Ok && reply.Data != null) o["data"] = reply.Data;
                if (reply.Ok && (me != null || ctx.Items.ContainsKey("me"))) o["userControlsDto"] = state.UserControls;
                json = JsonSerializer.Serialize(o, Json);
            }
            ctx.Response.ContentType = "application/json; charset=utf-8";
            await ctx.Response.WriteAsync(json);
        });
    }
}
