// Stand-in for the program's backend web API (WebApis.cs, Backend:BaseUrl) and outside services (README): not the real servers. It listens on
// Backend:BaseUrl and answers from MariaDB through ConnectionStrings:MySql, both read from Core/appsettings.json.
using MySqlConnector;

var builder = WebApplication.CreateBuilder(args);
builder.Configuration.AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"), optional: false)
    .AddEnvironmentVariables()
    .AddCommandLine(args);
builder.WebHost.UseUrls(builder.Configuration["Backend:BaseUrl"]);
Db.ConnectionString = builder.Configuration["ConnectionStrings:MySql"];

builder.Services.AddSignalR();
builder.Services.AddHostedService<Clocks>();

var app = builder.Build();
app.MapAppData();
app.MapUserData();
app.MapSocialData();
app.MapHubs();
app.MapMail();
app.MapSearch();
app.MapLookups();
app.MapWiki();
app.MapKeyVault();
app.Run();

/// <summary>The MariaDB connection of the stand-in.</summary>
static class Db
{
    public static string ConnectionString;

    public static async Task<MySqlConnection> OpenAsync()
    {
        var connection = new MySqlConnection(ConnectionString);
        await connection.OpenAsync();
        return connection;
    }
}
