// Stand-in for the backend's AppData web API (the AppData calls of Core/src/WebApis.cs): answers from MariaDB.
using System.Data;
using MySqlConnector;

/// <summary>The AppData endpoints that the program's jobs call.</summary>
static class AppDataApi
{
    public static void MapAppData(this IEndpointRouteBuilder app)
    {
        // An app version's lines (getProceduresWebApi): the rows of centraldbset.publishedapps, named as the fields of
        // ProcedurelinesClass, in ProcedureID, ProcedureLine order.
        app.MapGet("/api/AppData/GetProceduresAsync/{appID:int}/{version:int}", async (int appID, int version) =>
        {
            using var connection = await Db.OpenAsync();
            var select = new MySqlCommand("SELECT idpublishedapps AS ID, UserID, AppID, AppVersion, ProcedureID, ProcedureLine, CommandID, " +
                "CalledProcedureID, ExceptionProcedureID, ObjectID, ObjectNameResolved AS objectNameResolved, Parent AS parent, ParentID, Active, " +
                "Integer1, Integer2, Integer3, Integer4, Integer5, Integer6, Integer7, Double1, Double2, Double3, Double4, Double5, Double6, Double7, " +
                "String1, String2, String3, String4, String5, String6, String7 FROM centraldbset.publishedapps " +
                "WHERE AppID = @AppID AND AppVersion = @AppVersion ORDER BY ProcedureID, ProcedureLine, idpublishedapps", connection);
            select.Parameters.AddWithValue("@AppID", appID);
            select.Parameters.AddWithValue("@AppVersion", version);
            return Results.Json(await RowsAsync(select));
        });

        // The highest AppSpecificID of a user's coding lines of an app, as text
        // (GetProcedureLineForAppCommandID1000MaxAppSpecificIdAsyncWebApi, BaseCore.LoadCodingData.cs): the stored procedure that the
        // program's own database path calls for the same number (BaseCore.ProcedureLineSync.cs).
        app.MapGet("/api/AppData/GetProcedureLineForAppCommandID1000MaxAppSpecificIdAsync/{userID:int}/{appID:int}", async (int userID, int appID) =>
        {
            using var connection = await Db.OpenAsync();
            var call = new MySqlCommand("centraldbset.addProcedureLineForAppCommandID1000MaxAppSpecificID", connection) { CommandType = CommandType.StoredProcedure };
            call.Parameters.AddWithValue("@UserIDIn", userID);
            call.Parameters.AddWithValue("@AppIDIn", appID);
            object max = await call.ExecuteScalarAsync();
            return Results.Text(Convert.ToString(max is DBNull || max == null ? 0 : max));
        });
    }

    /// <summary>The rows the command reads, each a map from column name to value (null for NULL).</summary>
    public static async Task<List<Dictionary<string, object>>> RowsAsync(MySqlCommand select)
    {
        var rows = new List<Dictionary<string, object>>();
        using var reader = await select.ExecuteReaderAsync();
        while (await reader.ReadAsync())
            rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, i => reader.IsDBNull(i) ? null : reader.GetValue(i)));
        return rows;
    }
}
