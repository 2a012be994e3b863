/*
 * Builds a transparent bitmap of a configured size for one procedure line and caches it in the
 * FileCache table with file type png. drawPNG reads the image name and the width and height
 * settings from the procedure row, then turns each setting into pixels. It draws the bitmap
 * through PublishedQueueAppProcedure and stores the bytes in the shared
 * PublishedQueueAppProcedure.data field. Finally it inserts or updates the FileCache row keyed by
 * name and app ID, using the caller's open SQLite connection without closing it.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using System.Drawing;
namespace Core
{
    class DrawPNG : BaseCore
    {

        public DrawPNG(CoreForm aCoreForm) : base(aCoreForm)
        {
        }

        public static void drawPNG(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection)
        {
            int width = 0;
            int height = 0;
            string width2 = "";
            string wtype = "";
            string height2 = "";
            string htype = "";
            string name = "";
            string query = "";
            SQLiteCommand sqliteCommand;
            SQLiteDataReader sqliteReader;
            // Coding mode reads the AppProcedures table. Published apps read PublishAppProcedures,
            // and templates drop the AppID filter, so the row is matched by CommandID and ID
            // alone.
            if (SharedDataStructures.ifCoding == 1)
            {
                query = "select String1, String2, String3,String4,String5 from AppProcedures where CommandID = " + CommandID.ToString() +
        " and AppID=" + ApplicationID.ToString() + " and ProcedureID!=0 and ProcedureLine!=0 and ID=" + Id.ToString() + "; ";
            }
            else
            {
                if (SharedDataStructures.ifTemplate == 0)
                {
                    query = "select String1, String2, String3,String4,String5 from PublishAppProcedures where CommandID = " + CommandID.ToString() +
        " and AppID=" + ApplicationID.ToString() + " and ProcedureID!=0 and ProcedureLine!=0 and ID=" + Id.ToString() + "; ";
                }
                else
                {
                    query = "select String1, String2, String3,String4,String5 from PublishAppProcedures where CommandID = " + CommandID.ToString() +
    " and ProcedureID!=0 and ProcedureLine!=0 and ID=" + Id.ToString() + "; ";
                }
            }
      
            sqliteCommand = new SQLiteCommand(query, localConnection);

            sqliteCommand.ExecuteNonQuery();

            sqliteReader = sqliteCommand.ExecuteReader();


            // The columns map to name, width kind, width value, height kind and height value. If
            // several rows match, the last one wins; if none match, all five stay empty and both
            // sizes end up 0.
            while (sqliteReader.Read())
            {
                name = Convert.ToString(sqliteReader["String1"]);
                wtype = Convert.ToString(sqliteReader["String2"]);
                width2 = Convert.ToString(sqliteReader["String3"]);
                htype = Convert.ToString(sqliteReader["String4"]);
                height2 = Convert.ToString(sqliteReader["String5"]);

            }
            sqliteReader.Close();
            // Each size is resolved by its kind. A literal such as "640" parses to 640, a variable
            // name reads IntegerValue from AppVariables, and a system variable uses the primary
            // screen bounds. Any other kind or name leaves the size at 0.
            if (wtype == "Literal Value")
            {
                width = int.Parse(width2);
            }
            else if (wtype == "Variable Value")
            {

                // The lookup matches on variable name only, so when several rows share the name,
                // the last one returned sets the value, and when none match, the size stays 0.
                query = "select IntegerValue from AppVariables where VariableName = @variableName; ";
                sqliteCommand = new SQLiteCommand(query, localConnection);
                sqliteCommand.Parameters.Add(new SQLiteParameter("@variableName", width2));
                sqliteCommand.ExecuteNonQuery();
                sqliteReader = sqliteCommand.ExecuteReader();
                while (sqliteReader.Read())
                {
                    width = Convert.ToInt32(sqliteReader["IntegerValue"]);
                }
                sqliteReader.Close();
            }
            else if (wtype == "System Variable" && width2 == "Screen Width")
            {
                width = Screen.PrimaryScreen.Bounds.Width;
            }
            if (htype == "Literal Value")
            {
                height = int.Parse(height2);
            }
            else if (htype == "Variable Value")
            {

                query = "select IntegerValue from AppVariables where VariableName = @variableName; ";
                sqliteCommand = new SQLiteCommand(query, localConnection);
                sqliteCommand.Parameters.Add(new SQLiteParameter("@variableName", height2));
                sqliteCommand.ExecuteNonQuery();
                sqliteReader = sqliteCommand.ExecuteReader();
                while (sqliteReader.Read())
                {
                    height = Convert.ToInt32(sqliteReader["IntegerValue"]);
                }
                sqliteReader.Close();
            }
            else if (htype == "System Variable" && height2 == "Screen Height")
            {
                height = Screen.PrimaryScreen.Bounds.Height;
            }

            Bitmap pic = PublishedQueueAppProcedure.DrawFilledRectangle(width, height);
            Graphics bg = Graphics.FromImage(pic);
            // Clear fills the whole surface with Transparent, replacing anything
            // DrawFilledRectangle painted, so the stored image is fully transparent at the
            // requested size.
            bg.Clear(Color.Transparent);

            // The bytes are kept in a shared static field, which the FileCache write below then
            // reads as its @image value.
            PublishedQueueAppProcedure.data = PublishedQueueAppProcedure.ImageToByte(pic);

            query = "select count(*) from FileCache where FileNameResolved = @name and AppID = " + ApplicationID.ToString() + ";";
            sqliteCommand = new SQLiteCommand(query, localConnection);
            sqliteCommand.Parameters.Add(new SQLiteParameter("@name", name));

            sqliteCommand.ExecuteNonQuery();

            int rowCount = Convert.ToInt32(sqliteCommand.ExecuteScalar());
            // A new row records the width and height in Integer1 and Integer2. The update path
            // rewrites only FileContents, so those columns keep the size from the first insert.
            if (rowCount == 0)
            {
                query = "insert into FileCache(AppID,FileContents,FileNameResolved,FileType,UserID,Integer1,Integer2) values(" + ApplicationID.ToString() +
                ",@image,@name,'png'," + SharedDataStructures.user_id.ToString() + "," + width.ToString() + "," + height.ToString() + ");";

                sqliteCommand = new SQLiteCommand(query, localConnection);
                sqliteCommand.Parameters.Add(new SQLiteParameter("@image", PublishedQueueAppProcedure.data));
                sqliteCommand.Parameters.Add(new SQLiteParameter("@name", name));
                sqliteCommand.ExecuteNonQuery();
            }
            else
            {
                query = "update FileCache set FileContents = @image where FileNameResolved = @name and AppID = " + ApplicationID.ToString() + ";";

                sqliteCommand = new SQLiteCommand(query, localConnection);
                sqliteCommand.Parameters.Add(new SQLiteParameter("@image", PublishedQueueAppProcedure.data));
                sqliteCommand.Parameters.Add(new SQLiteParameter("@name", name));
                sqliteCommand.ExecuteNonQuery();
            }
        }
    }

}
