// Stand-in for the backend's SocialData web API (SearchMessages of Core/src/WebApis.cs): answers from MariaDB.
using MySqlConnector;

/// <summary>The SocialData endpoints that the program's jobs call.</summary>
static class SocialDataApi
{
    /// <summary>The body GetChatHistyMessageAsync posts.</summary>
    record SearchMessagesRequest(Guid groupUUID, DateTime messageTime);

    public static void MapSocialData(this IEndpointRouteBuilder app)
    {
        // A group's messages sent after the time (GetChatHistyMessageAsync, BaseCore.ChatMessages.cs), as SearchMessageResponse.
        app.MapPost("/api/SocialData/SearchMessages/", async (SearchMessagesRequest request) =>
        {
            using var connection = await Db.OpenAsync();
            var select = new MySqlCommand("SELECT groupGuid, messageGuid, senderUserId, senderName, message, deviceId, deviceType, sentTimeUtc, timeZone " +
                "FROM centraldbset.chatmessages WHERE groupGuid = @group AND sentTimeUtc > @time ORDER BY sentTimeUtc", connection);
            select.Parameters.AddWithValue("@group", request.groupUUID.ToString());
            select.Parameters.AddWithValue("@time", request.messageTime);
            return Results.Json(await AppDataApi.RowsAsync(select));
        });
    }
}
