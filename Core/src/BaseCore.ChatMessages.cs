/*
 * Loads a chat channel's message history, draws each message as a chat-bubble image, and records
 * per-message data in shared dictionaries. GetChatMessages first turns its arguments into names
 * through the published app's procedure lines (ProcedureID -1). Those names select a channel ID
 * variable, three slots in SharedDataStructures.dictionaryList and a target image list box. It
 * then fetches the history, sorts it by send time, resolves each sender's display name with one
 * stored-procedure call per distinct sender, and draws one bitmap per message. The bitmaps reach
 * the list box together at the end, after all dictionary writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;
using MySql.Data.MySqlClient;

namespace Core
{
    public partial class BaseCore : Folio.SharedDataStructure.BaseCoreCtlr
    {
        /// <summary>
        /// integer1 must be 661 for a channel to be resolved; otherwise channelID stays null and is
        /// still passed to the history call. integer2, integer3 and integer4 pick the dictionaries
        /// for sender IDs, message texts and send times, each keyed by message GUID. integer5 picks
        /// the list box.
        /// </summary>
        private void GetChatMessages(int integer1, int integer2, int integer3, int integer4, int integer5, double double1)
        {
            string? channelID = null;
            if (integer1 == 661)
            {
                // Two-step lookup. The CommandID 7005 line whose ObjectID equals double1 gives a
                // variable name, and the string-typed (VariableTypeInteger 2) app variable with
                // that name holds the channel ID.
                var virtualIDName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double1).objectNameResolved;
                channelID = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == virtualIDName && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;
            }

            // This one variable is reused across the next four lookups, so a non-positive
            // integer3, integer4 or integer5 keeps the previous name. For example, integer3 = 0
            // makes newListposition2 point at the same dictionary as newListposition1.
            string? newObjectNameResolved = null;
            if (integer2 > 0)
            {
                newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == integer2).objectNameResolved;
            }

            // Integer1 of the last matching Dictionary component is the index into
            // SharedDataStructures.dictionaryList used for this slot below.
            int newListposition1 = SharedDataStructures.AppComponentsList.LastOrDefault(x => x.ComponentName == newObjectNameResolved
            && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;

            if (integer3 > 0)
            {
                newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == integer3).objectNameResolved;
            }

            int newListposition2 = SharedDataStructures.AppComponentsList.LastOrDefault(x => x.ComponentName == newObjectNameResolved
            && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;

            if (integer4 > 0)
            {
                newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1235 && x.ObjectID == integer4).objectNameResolved;
            }

            int newListposition3 = SharedDataStructures.AppComponentsList.LastOrDefault(x => x.ComponentName == newObjectNameResolved
            && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Dictionary").Integer1;

            if (integer5 > 0)
            {
                newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6020 && x.ObjectID == integer5).objectNameResolved;
            }

            // The list box is matched by its Tag equal to the resolved name and its AccessibleName
            // parsed as the published app ID.
            var drawingCH = DrawControls.DrawImageListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == newObjectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);


            // Blocks on the async call through Result, with the history requested from the fixed
            // timestamp string given here.
            var t = WebApis.GetChatHistyMessageAsync(channelID, "2023-11-30 19:48:37");
            // Ascending send time, so the bitmaps are built oldest first.
            var responses = t.Result.OrderBy(obj => obj.sentTimeUtc).ToList();

            // Maps sender user ID to display name; every sender in responses gets an entry, which
            // the drawing loop relies on when it indexes users.
            Dictionary<int, string> users = new Dictionary<int, string>();
            if (responses.Count > 0)
            {
                // One database query per distinct sender (the first message of each). Without
                // that, users.Add would throw on the second message from the same sender.
                var uSenders = responses.GroupBy(obj => obj.senderUserId).Select(g => g.First());
                foreach (var message in uSenders)
                {
                    using (MySqlConnection connection = new MySqlConnection(SharedDataStructures.connectionString))
                    {
                        cmd = new MySqlCommand("history.AccountInfo", connection);

                        connection.Open();
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new MySqlParameter("UserIDIn", message.senderUserId));

                        // ExecuteScalar returns the first column of the first row; a null result
                        // becomes an empty name.
                        var userExist = cmd.ExecuteScalar();

                        string resolvedName1 = Convert.ToString(userExist) ?? "";
                        //this can store the username weather the tutor or the student by cut the account name from 
                        int index = resolvedName1.IndexOf('@');
                        if (index >= 0)
                        {
                            string substring = resolvedName1.Substring(0, index);
                            string substring1 = resolvedName1.Substring(index + 1);
                            // Only a name whose halves around the first '@' match is shortened:
                            // "abc@abc" becomes "abc", while "abc@xyz" is kept whole.
                            if (substring == substring1)
                            {
                                resolvedName1 = substring;
                            }
                        }

                        users.Add(message.senderUserId, resolvedName1);

                        connection.Close();
                    }
                }
            }



            var appImageList = new List<Bitmap>();

            foreach (var message in responses)
            {
                Font font = new Font("Segoe UI Emoji", 10);
                Font nameFont = new Font("Arial", 8, FontStyle.Bold);
                Font timeFont = new Font("Arial", 8);

                var sf = new StringFormat();
                SolidBrush blackBrush = new SolidBrush(Color.Black);
                SolidBrush nameBrush = new SolidBrush(Color.FromArgb(255, 58, 109, 114));
                SolidBrush timeBrush = new SolidBrush(Color.FromArgb(255, 190, 198, 202));

                // Every message gets a fixed 750 by 70 bitmap, whatever the text length.
                var bitmap = new Bitmap(750, 70);
                bitmap.MakeTransparent();

                RectangleF nameRect = new RectangleF();
                RectangleF dateRect = new RectangleF();

                int alignment = 0;
                Point dragonPoint = new Point(0, 0);

                SolidBrush brush1 = null;

                var text = message.message;
                var time = $"{message.sentTimeUtc}";

                // Messages from SharedDataStructures.user_id go on the right with alignment 2 and
                // far text alignment; all others go on the left with alignment 1 and near
                // alignment.
                if (message.senderUserId == SharedDataStructures.user_id)
                {
                    brush1 = new SolidBrush(Color.FromArgb(255, 255, 210, 102));
                    dragonPoint = new Point(700, 30);

                    var size1 = TextRenderer.MeasureText(users[message.senderUserId], nameFont);
                    var width1 = size1.Width;

                    var size2 = TextRenderer.MeasureText(time, timeFont);
                    var width2 = size2.Width;

                    // Name and time sit side by side from x 570: with a name measured 60 pixels
                    // wide, the time rectangle starts at x 630.
                    nameRect = new RectangleF(570, 5, width1, 15);
                    dateRect = new RectangleF(570 + width1, 5, width2, 15);


                    alignment = 2;
                    sf.Alignment = StringAlignment.Far;
                }
                else
                {
                    brush1 = new SolidBrush(Color.FromArgb(255, 230, 239, 247));
                    dragonPoint = new Point(5, 20);

                    var size1 = TextRenderer.MeasureText(users[message.senderUserId], nameFont);
                    int width1 = size1.Width;

                    nameRect = new RectangleF(5, 0, width1, 15);
                    // The time rectangle here has a fixed width of 150 and starts at x equal to
                    // the measured name width.
                    dateRect = new RectangleF(width1, 0, 150, 15);

                    alignment = 1;
                    sf.Alignment = StringAlignment.Near;
                }



                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    graphics.DrawString(users[message.senderUserId], nameFont, nameBrush, nameRect, sf);
                    graphics.DrawString(time, timeFont, timeBrush, dateRect, sf);

                    ImageEditorClass.DrawChatBubble(graphics, text, font, blackBrush, brush1, dragonPoint, alignment, sf);
                }

                appImageList.Add(bitmap);

                // Each message writes three entries keyed by its GUID: the sender ID into the
                // first slot, the text into the second and the send time into the third.
                dynamic uIDRef = message.messageGuid;
                dynamic emoji = message.senderUserId;
                // The key and value types are read from the dictionary's generic arguments, so the
                // dynamic values can be converted to match before Add.
                var ifUIDExist = SharedDataStructures.dictionaryList[newListposition1].GetType().GetGenericArguments();
                Type keyType = ifUIDExist[0];
                Type valueType = ifUIDExist[1];

                if (emoji != null || emoji != "" || emoji != " ")
                {
                    try
                    {
                        // A failed conversion throws into the empty catch, so that one entry is
                        // skipped and the loop carries on.
                        uIDRef = Convert.ChangeType(uIDRef, keyType);
                        emoji = Convert.ChangeType(emoji, valueType);

                        // Contains skips a GUID already present, so loading the same history again
                        // adds no duplicate keys.
                        if (!SharedDataStructures.dictionaryList[newListposition1].Contains(uIDRef))
                            SharedDataStructures.dictionaryList[newListposition1].Add(uIDRef, emoji);
                    }
                    catch { }
                }

                uIDRef = message.messageGuid;
                dynamic mContents = message.message;
                ifUIDExist = SharedDataStructures.dictionaryList[newListposition2].GetType().GetGenericArguments();
                keyType = ifUIDExist[0];
                valueType = ifUIDExist[1];

                if (mContents != null || mContents != "" || mContents != " ")
                {
                    try
                    {
                        uIDRef = Convert.ChangeType(uIDRef, keyType);
                        mContents = Convert.ChangeType(mContents, valueType);

                        if (!SharedDataStructures.dictionaryList[newListposition2].Contains(uIDRef))
                            SharedDataStructures.dictionaryList[newListposition2].Add(uIDRef, mContents);
                    }
                    catch { }
                }

                uIDRef = message.messageGuid;
                dynamic sentTime = message.sentTimeUtc;
                ifUIDExist = SharedDataStructures.dictionaryList[newListposition3].GetType().GetGenericArguments();
                keyType = ifUIDExist[0];
                valueType = ifUIDExist[1];

                if (sentTime != null || sentTime != "" || sentTime != " ")
                {
                    try
                    {
                        uIDRef = Convert.ChangeType(uIDRef, keyType);
                        sentTime = Convert.ChangeType(sentTime, valueType);

                        if (!SharedDataStructures.dictionaryList[newListposition3].Contains(uIDRef))
                            SharedDataStructures.dictionaryList[newListposition3].Add(uIDRef, sentTime);
                    }
                    catch { }
                }
            }

            // All bitmaps are handed over at once with 0 as the second argument, then GetToBottom
            // is called on the same list box.
            drawingCH.AddImageList(appImageList, 0);
            drawingCH.GetToBottom();
        }
    }
}
