using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// The live-update hubs of a session: chat, app history (coding lines and paired tables) and
    /// the user's desktop. Their addresses are the settings SignalR:ChatHubUrl,
    /// SignalR:AppHistoryHubUrl and SignalR:UserDesktopHubUrl; a hub with no address is not used.
    /// The hubs are connected on the first post. What they send back goes to the running
    /// controller (BaseCoreCtlr.CoreCtrl) on the main form's thread:
    /// ChatMessage(senderID, senderName, message, senderTime), ChatNewGroup(systemGroupName,
    /// groupName, newGroupGUID), AppHistoryChanged(appID, userID, usedProcessAppID) and
    /// UserDesktopChanged(userID).
    /// </summary>
    public class SignalRLogics
    {
        public HubConnection ChatHubConnection { get; set; }
        public HubConnection AppHistoryHubConnection { get; set; }
        public HubConnection UserDesktopHubConnection { get; set; }

        private static HubConnection build(string settingKey, Action<HubConnection> listen)
        {
            string url = SharedDataStructures.AppSettings[settingKey];
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            var hub = new HubConnectionBuilder().WithUrl(url).WithAutomaticReconnect().Build();
            listen(hub);
            return hub;
        }

        /// <summary>Runs a callback of the controller on the main form's thread.</summary>
        private static void toController(Action<BaseCoreCtlr> call)
        {
            var controller = BaseCoreCtlr.CoreCtrl;
            if (controller == null)
            {
                return;
            }
            if (controller.Form != null && controller.Form.IsHandleCreated)
            {
                controller.Form.BeginInvoke(new Action(() => call(controller)));
            }
            else
            {
                call(controller);
            }
        }

        private async Task connectAsync()
        {
            ChatHubConnection ??= build("SignalR:ChatHubUrl", hub =>
            {
                hub.On<int, string, string, DateTime>("ChatMessage", (senderID, senderName, message, senderTime) =>
                    toController(c => c.ChatIncomingMessage(senderID, senderName, message, senderTime)));
                hub.On<string, string, string>("ChatNewGroup", (systemGroupName, groupName, newGroupGUID) =>
                    toController(c => c.ChatIncomingNewGroup(systemGroupName, groupName, newGroupGUID)));
            });
            AppHistoryHubConnection ??= build("SignalR:AppHistoryHubUrl", hub =>
                hub.On<int, int, int>("AppHistoryChanged", (appID, userID, usedProcessAppID) => toController(c =>
                {
                    // -1: a paired (Mtable) row changed; otherwise new coding lines of the app.
                    if (usedProcessAppID == -1)
                        c.refreshMtableList(appID, userID);
                    else
                        c.addProcedureLineForApp(appID, userID, true, usedProcessAppID);
                })));
            UserDesktopHubConnection ??= build("SignalR:UserDesktopHubUrl", hub =>
                hub.On<int>("UserDesktopChanged", userID => toController(c => c.updateUserDesktop(userID, true))));

            foreach (var hub in new[] { ChatHubConnection, AppHistoryHubConnection, UserDesktopHubConnection })
            {
                if (hub != null && hub.State == HubConnectionState.Disconnected)
                {
                    await hub.StartAsync();
                }
            }
        }

        /// <summary>Tells the user's other sessions that the desktop (files, icons) changed.</summary>
        public async Task UserDesktopAsyncPostApi()
        {
            await connectAsync();
            if (UserDesktopHubConnection != null)
            {
                await UserDesktopHubConnection.InvokeAsync("UserDesktopChanged", SharedDataStructures.user_id);
            }
        }

        /// <summary>
        /// Tells the sessions running appID that its history changed: new coding lines, or with
        /// usedProcessAppID -1 a paired table.
        /// </summary>
        public async Task AppHistoryAsyncPostApi(int appID, int userID, int usedProcessAppID)
        {
            await connectAsync();
            if (AppHistoryHubConnection != null)
            {
                await AppHistoryHubConnection.InvokeAsync("AppHistoryChanged", appID, userID, usedProcessAppID);
            }
        }

        private static async Task<HubConnection> disconnectAsync(HubConnection hub)
        {
            if (hub != null)
            {
                await hub.StopAsync();
                await hub.DisposeAsync();
            }
            return null;
        }

        public async Task DisconnectChatHubAsync() => ChatHubConnection = await disconnectAsync(ChatHubConnection);

        public async Task DisconnectAppHistoryHubAsync() => AppHistoryHubConnection = await disconnectAsync(AppHistoryHubConnection);

        public async Task DisconnectUserDesktopHubAsync() => UserDesktopHubConnection = await disconnectAsync(UserDesktopHubConnection);
    }
}
