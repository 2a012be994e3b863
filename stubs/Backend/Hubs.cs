// Stand-in for the backend's live-update hubs (SignalR:ChatHubUrl, SignalR:AppHistoryHubUrl, SignalR:UserDesktopHubUrl, which
// SignalRLogics.cs joins) and for the chat send that feeds the chat hub (POST api/Chat/MulticastMessageAsync, WebApis.cs).
// A change that one session sends to a hub reaches the hub's other listeners; a chat message reaches every chat listener
// and is kept in centraldbset.chatmessages, where SearchMessages (SocialDataApi.cs) finds it.
using Microsoft.AspNetCore.SignalR;
using MySqlConnector;

/// <summary>The chat hub: its listeners get ChatMessage(senderID, senderName, message, senderTime).</summary>
public class ChatHub : Hub { }

public class AppHistoryHub : Hub
{
    public Task AppHistoryChanged(int appID, int userID, int usedProcessAppID) =>
        Clients.Others.SendAsync("AppHistoryChanged", appID, userID, usedProcessAppID);
}

public class UserDesktopHub : Hub
{
    public Task UserDesktopChanged(int userID) => Clients.Others.SendAsync("UserDesktopChanged", userID);
}

/// <summary>The body of WebApis.MulticastMessageAsync (the fields the hub passes on and the store keeps).</summary>
public record ChatPost(Guid groupUUID, Guid messageId, int senderId, string senderName, string messageBody, DateTime createdTimeUtc);

static class Hubs
{
    public static void MapHubs(this WebApplication app)
    {
        app.MapHub<ChatHub>("/hubs/chat");
        app.MapHub<AppHistoryHub>("/hubs/apphistory");
        app.MapHub<UserDesktopHub>("/hubs/userdesktop");
        app.MapPost("/api/Chat/MulticastMessageAsync", async (ChatPost post, IHubContext<ChatHub> chat) =>
        {
            if (post.groupUUID == Guid.Empty || post.messageBody == null)
                return Results.BadRequest("groupUUID and messageBody are required");
            using (var connection = await Db.OpenAsync())
            {
                var insert = new MySqlCommand("INSERT INTO centraldbset.chatmessages (groupGuid, messageGuid, senderUserId, senderName, message, sentTimeUtc) " +
                    "VALUES (@group, @message, @sender, @name, @text, @time)", connection);
                insert.Parameters.AddWithValue("@group", post.groupUUID.ToString());
                insert.Parameters.AddWithValue("@message", post.messageId.ToString());
                insert.Parameters.AddWithValue("@sender", post.senderId);
                insert.Parameters.AddWithValue("@name", post.senderName);
                insert.Parameters.AddWithValue("@text", post.messageBody);
                insert.Parameters.AddWithValue("@time", post.createdTimeUtc);
                await insert.ExecuteNonQueryAsync();
            }
            await chat.Clients.All.SendAsync("ChatMessage", post.senderId, post.senderName, post.messageBody, post.createdTimeUtc);
            return Results.Ok();
        });
    }
}
