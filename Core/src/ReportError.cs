using System;

using System.Windows.Forms;
using Folio.SharedDataStructure;
using System.Diagnostics;
using System.Net;
using MySql.Data.MySqlClient;

/// <summary>
/// Error reporting  field Database(Database Name), Server(Server Name)
/// First Create server table using mysql.
/// CREATE TABLE `errorreporting`(
///`errorUID` bigint(11) NOT NULL AUTO_INCREMENT,
///`errorNumber` bigint(11) DEFAULT NULL,
///`message` text,
///`date` date DEFAULT NULL,
///`time` time DEFAULT NULL,
///`UserID` int(11) DEFAULT NULL,
///`os` varchar(100) DEFAULT NULL,
///`IPAddress` varchar(100) DEFAULT NULL,
///`DatabaseName` varchar(100) DEFAULT "'.$GLOBALS['DB_NAME'].'",
///`ServerName` varchar(100) DEFAULT "'.$GLOBALS['DB_HOST'].':'.$GLOBALS['DB_PORT'].'",
///PRIMARY KEY(`errorUID`)
///) ENGINE=InnoDB DEFAULT CHARSET=utf8 ;
/// </summary>
namespace Core
{
    /// <summary>
    /// Writes one row per exception into the errorreporting table on the server named by
    /// SharedDataStructures.connectionStringServer.
    /// </summary>
    class ReportError
    {
        public static void reportError(Exception ex)
        {
            //Get current date and time
            DateTime today = DateTime.Now;

            String os = Environment.OSVersion.ToString();

            //Get Public IP
            WebClient webClient = new WebClient();
            // Runs before the try, so a network failure here goes to the caller and no row is
            // written.
            string VisitorsIPAddr = webClient.DownloadString(Program.AppSettings["IpLookup:PublicIpUrl"]);


            //Create MySQL Server Connection
            MySqlConnection server = new MySqlConnection(SharedDataStructures.connectionStringServer);
            server.Open();
            string exceptionData = ex.Data.ToString();

            String mysqlcom;

            try
            {
                string stackTrace = ex.StackTrace ?? "";
                int lineIndex = stackTrace.IndexOf("line");
                // At most 9 characters starting at the first "line" in the trace. For example,
                // "...Form1.cs:line 1234" gives "line 1234". The result is empty when there is no
                // trace.
                string lineText = lineIndex >= 0 ? stackTrace.Substring(lineIndex, Math.Min(9, stackTrace.Length - lineIndex)) : "";
                // First 9 characters of the message, for example "Object re".
                string messageText = ex.Message.Substring(0, Math.Min(9, ex.Message.Length));

                mysqlcom = "insert into errorreporting(errorNumber,message,`date`,`time`," +
                    "os,UserID,IPAddress) values(@errorNumber,@message,@date,@time,@os,@userId,@ipAddress);";

                MySqlCommand comm = new MySqlCommand(mysqlcom,server);
                // The hash code differs per exception instance, so identical errors get different
                // numbers.
                comm.Parameters.AddWithValue("@errorNumber", ex.GetHashCode());
                comm.Parameters.AddWithValue("@message", lineText + " --- " + messageText);
                comm.Parameters.AddWithValue("@date", today.Date);
                comm.Parameters.AddWithValue("@time", today.TimeOfDay);
                comm.Parameters.AddWithValue("@os", os);
                comm.Parameters.AddWithValue("@userId", SharedDataStructures.user_id);
                comm.Parameters.AddWithValue("@ipAddress", VisitorsIPAddr);
                comm.ExecuteNonQuery();
            }
            catch
            {
            }

            // Reached whether or not the insert succeeded.
            server.Close();
        }
    }
}
