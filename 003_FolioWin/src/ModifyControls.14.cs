using Folio.SharedDataStructure;
using System;
using System.Data.SQLite;
using System.Linq;

namespace Folio.Win
{
    public partial class ModifyControls
    {
        public byte[] loadingPdf(string fileLocation, int ApplicationID)
        {
            string lasttableName = "Cache";
            string Cachetablename = sharedLogics.getLocalTableNameFor1001(lasttableName, ApplicationID, SharedDataStructures.user_id);
            // Stays null when no row matches or every matching File is NULL; callers must treat
            // null as "not cached".
            byte[] bytes = null;

            string commandQuery = "select File from "+Cachetablename+" where FileStorageKey = @fileLocation and UserID = @userId; ";
            SharedLogics.coreShared.localConnection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString);
            SharedLogics.coreShared.localConnection.Open();
            SharedLogics.coreShared.command = new SQLiteCommand(commandQuery, SharedLogics.coreShared.localConnection);
            // A null key is bound as SQL NULL, and "= NULL" never matches, so a null location
            // always yields null.
            SharedLogics.coreShared.command.Parameters.AddWithValue("@fileLocation", (object)fileLocation ?? DBNull.Value);
            SharedLogics.coreShared.command.Parameters.AddWithValue("@userId", SharedDataStructures.user_id.ToString());
            SQLiteDataReader reader = SharedLogics.coreShared.command.ExecuteReader();
            // If several rows match, the last non-NULL File read wins; NULL entries never
            // overwrite an earlier value.
            while (reader.Read())
            {
                if (!reader.IsDBNull(reader.GetOrdinal("File")))
                {
                    bytes = (byte[])reader["File"];
                }
            }
            reader.Close();
            return bytes;
        }
    }
}
