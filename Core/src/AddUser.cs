using System;
using System.Data;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;

namespace Core
{
    /// <summary>Sign-up: the new account that functions_Integer (10) asks for.</summary>
    public static class AddUser
    {
        /// <summary>
        /// Creates the account named accountName (spaces removed, lower case) on the server and
        /// returns its new user id. The stored procedure history.createUserID is the account's
        /// counterpart of history.createAppUserID (functions_Integer 7): the name and the client's
        /// time go in, the id comes back in @OutUserID.
        /// </summary>
        public static int CreateNewUserID(string accountName)
        {
            using (var connection = new MySqlConnection(SharedDataStructures.connectionString))
            {
                connection.Open();
                var command = new MySqlCommand("history.createUserID", connection) { CommandType = CommandType.StoredProcedure };
                command.Parameters.AddWithValue("UserNameIn", accountName);
                command.Parameters.AddWithValue("ClientTimeIN", SharedLogics.GetNistTime1());
                command.Parameters.Add(new MySqlParameter("@OutUserID", MySqlDbType.Int32) { Direction = ParameterDirection.Output });
                command.ExecuteNonQuery();
                return Convert.ToInt32(command.Parameters["@OutUserID"].Value);
            }
        }
    }
}
