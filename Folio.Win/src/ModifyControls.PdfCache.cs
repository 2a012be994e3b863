/*
 * Fetches a cached file's bytes from a per-application, per-user SQLite table by storage key and
 * current user, returning null when nothing matches. The connection and command are also assigned
 * to shared coreShared fields.
 */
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
            // The table name comes from the application and user ids, so it is concatenated into
            // the SQL; table names cannot be bound as parameters.
            string Cachetablename = sharedLogics.getLocalTableNameFor1001(lasttableName, ApplicationID, SharedDataStructures.user_id);
            byte[] bytes = null;

            string commandQuery = "select File from "+Cachetablename+" where FileStorageKey = @fileLocation and UserID = @userId; ";
            SQLiteConnection connection = new SQLiteConnection(SharedDataStructures.SQLiteConnectionString);
            SharedLogics.coreShared.localConnection = connection;
            SQLiteCommand command = null;
            SQLiteDataReader reader = null;
            try
            {
                connection.Open();
                command = new SQLiteCommand(commandQuery, connection);
                SharedLogics.coreShared.command = command;
                // A null location binds as DBNull, which never equals anything in SQL, so the
                // method then returns null.
                command.Parameters.AddWithValue("@fileLocation", (object)fileLocation ?? DBNull.Value);
                command.Parameters.AddWithValue("@userId", SharedDataStructures.user_id.ToString());
                reader = command.ExecuteReader();
                // If several rows match, the last non-NULL File wins.
                while (reader.Read())
                {
                    if (!reader.IsDBNull(reader.GetOrdinal("File")))
                    {
                        bytes = (byte[])reader["File"];
                    }
                }
            }
            finally
            {
                // Cleanup runs even when Open or the query throws; the exception still reaches the
                // caller.
                if (reader != null)
                {
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
                connection.Dispose();
            }
            return bytes;
        }
    }
}
