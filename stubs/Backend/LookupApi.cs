// Stand-in for the address lookups (IpLookup:PublicIpUrl, the public-address lookup of the e-mails and ReportError, and
// IpLookup:GeoLocationUrl, BaseCore.GetIPGeoLocation): GET /ip answers the caller's own address as plain text, and
// GET /geo/json/{ip} answers in the shape of ip-api.com's JSON from the table of address ranges in georanges.tsv.
using System.Net;
using System.Numerics;

static class LookupApi
{
    static IPAddress Plain(IPAddress a) => a.IsIPv4MappedToIPv6 ? a.MapToIPv4() : a;

    static BigInteger Number(IPAddress a) => new BigInteger(Plain(a).GetAddressBytes(), isUnsigned: true, isBigEndian: true);

    public static void MapLookups(this WebApplication app)
    {
        var rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "georanges.tsv"))
            .Where(l => !l.StartsWith('#')).Select(l => l.Split('\t')).ToList();
        string[] fields = rows[0];
        app.MapGet("/ip", (HttpContext context) => Plain(context.Connection.RemoteIpAddress).ToString());
        app.MapGet("/geo/json/{ip}", (string ip) =>
        {
            if (!IPAddress.TryParse(ip, out var address))
                return Results.Json(new Dictionary<string, object> { ["status"] = "fail", ["message"] = "invalid query", ["query"] = ip });
            address = Plain(address);
            var row = rows.Skip(1).FirstOrDefault(r => IPAddress.Parse(r[0]).AddressFamily == address.AddressFamily
                && Number(IPAddress.Parse(r[0])) <= Number(address) && Number(address) <= Number(IPAddress.Parse(r[1])));
            var answer = new Dictionary<string, object>();
            if (row == null || row[3] == "")
            {
                answer["status"] = "fail";
                answer["message"] = row?[2] ?? "no location for this address";
            }
            else
            {
                answer["status"] = "success";
                for (int i = 3; i < fields.Length; i++)
                    answer[fields[i]] = fields[i] is "lat" or "lon" ? double.Parse(row[i], System.Globalization.CultureInfo.InvariantCulture) : row[i];
            }
            answer["query"] = ip;
            return Results.Json(answer);
        });
    }
}
