// Stand-in for the backend's UserData web API (the sign-in calls of Core/src/WebApis.cs): answers from MariaDB.
using MySqlConnector;

/// <summary>The UserData endpoints of the sign-in and the password line (functions_Integer 13 and 14).</summary>
static class UserDataApi
{
    public static void MapUserData(this IEndpointRouteBuilder app)
    {
        // The account of a name (GetSystemLoginAsyncWebApi), as UserInfo: its password hash, id and changeRequired from
        // history.users; an unknown name is 404.
        app.MapGet("/api/UserData/GetSystemLoginAsync/{name}", async (string name) =>
        {
            using var connection = await Db.OpenAsync();
            var select = new MySqlCommand("SELECT Password AS password, UserID AS userId, ChangeRequired AS changeRequired " +
                "FROM history.users WHERE UserName = @UserName", connection);
            select.Parameters.AddWithValue("@UserName", name);
            var rows = await AppDataApi.RowsAsync(select);
            return rows.Count == 0 ? Results.NotFound() : Results.Json(rows[0]);
        });

        // A new password's hash for the account of that id and name (CreatePasswordAsyncWebApi); it answers changeRequired.
        // The hash may hold '/', so it is the rest of the path. No such account is 404.
        app.MapPost("/api/UserData/CreatePasswordAsync/{userID:int}/{name}/{**password}", async (int userID, string name, string password) =>
        {
            using var connection = await Db.OpenAsync();
            var update = new MySqlCommand("UPDATE history.users SET Password = @Password, ChangeRequired = 0 WHERE UserID = @UserID AND UserName = @UserName", connection);
            update.Parameters.AddWithValue("@Password", password);
            update.Parameters.AddWithValue("@UserID", userID);
            update.Parameters.AddWithValue("@UserName", name);
            return await update.ExecuteNonQueryAsync() == 0 ? Results.NotFound() : Results.Ok();
        });

        // The session that a sign-in starts (CreateUserSessionIdAsync): the user and the device, in history.usersessionids.
        app.MapPost("/api/UserData/CreateUserSessionIdAsync/{userID:int}/{mac}", async (int userID, string mac) =>
        {
            using var connection = await Db.OpenAsync();
            var insert = new MySqlCommand("INSERT INTO history.usersessionids(UserID, MACAddress) VALUES (@UserID, @MACAddress)", connection);
            insert.Parameters.AddWithValue("@UserID", userID);
            insert.Parameters.AddWithValue("@MACAddress", mac);
            await insert.ExecuteNonQueryAsync();
            return Results.Ok();
        });
    }
}
