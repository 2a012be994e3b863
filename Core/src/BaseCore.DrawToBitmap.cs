/*
 * Draws either a bitmap (command 8512) or a text string (command 8513) onto one frame of a named
 * bitmap list kept in the shared app variables, then stores that frame back into the list. Each of
 * x, y, width, height and the frame number comes from a literal double or from an app variable of
 * the published app. A selector integer picks the source. The variable is found either by a name
 * passed in or through a procedure line with procedure ID -1 whose object ID maps to a variable
 * name. Every lookup reads the shared static SharedDataStructures collections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Folio.SharedDataStructure;
using System.Drawing;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        #region Draw to Bitmap


        /// <summary>
        /// The parameters are paired by position. double1..double4 carry x, y, width and height,
        /// and integer1..integer4 pick how each is read. string1..string4 name variables for
        /// selector 652, while double5/integer5/string5 do the same for the frame number. integer6,
        /// integer7, string3, string4 and string7 also choose the drawing source.
        /// </summary>
        public void drawToBitmap(int commandID, int objectID, string newObjectNameResolved, double double1, double double2, double double3, double double4, double double5, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string3, string string4, string string5, string string7)
        {
            float xPosition = Convert.ToSingle(double1);
            float yPosition = Convert.ToSingle(double2);
            float imageWidth = Convert.ToSingle(double3);
            float imageHeight = Convert.ToSingle(double4);
            // Stays 0 unless integer5 matches one of the three selectors handled below.
            int Draw8512FrameNumber = 0;

            // Selector 51 keeps the literal double, and any other unmatched selector leaves the
            // value set just above. 652 reads the integer variable named by string1. 641 and 651
            // treat double1 as an object ID and look up the procedure line that gives the variable
            // name.
            if (integer1 == 51)
            {
                xPosition = Convert.ToSingle(double1);
            }
            else if (integer1 == 652)
            {
                // The named variable must exist with integer type 1 for the published app.
                // FirstOrDefault yields null otherwise and the member access throws before
                // anything is drawn.
                xPosition = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (integer1 == 641)
            {
                // ObjectID is compared with a double, so double1 = 3.0 matches the procedure line
                // with ObjectID 3. Command 7006 names a double variable (type 3), unlike 7004
                // which names an integer variable (type 1).
                string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double1).objectNameResolved;
                xPosition = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
            }
            else if (integer1 == 651)
            {
                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double1).objectNameResolved;
                xPosition = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }

            // The same four-way selection as for x, driven by integer2, double2 and string2.
            if (integer2 == 51)
            {
                yPosition = Convert.ToSingle(double2);
            }
            else if (integer2 == 652)
            {
                yPosition = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (integer2 == 641)
            {
                string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double2).objectNameResolved;
                yPosition = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
            }
            else if (integer2 == 651)
            {
                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double2).objectNameResolved;
                yPosition = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }

            // The width lookup for 652 uses string3. That same string3 later takes part in
            // choosing the 8512 image source at 133 and 139.
            if (integer3 == 51)
            {
                imageWidth = Convert.ToSingle(double3);
            }
            else if (integer3 == 652)
            {
                imageWidth = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (integer3 == 641)
            {
                string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double3).objectNameResolved;
                imageWidth = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
            }
            else if (integer3 == 651)
            {
                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double3).objectNameResolved;
                imageWidth = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }

            // The height lookup for 652 uses string4, which the 8512 branch at 141 also reads as a
            // bitmap variable name.
            if (integer4 == 51)
            {
                imageHeight = Convert.ToSingle(double4);
            }
            else if (integer4 == 652)
            {
                imageHeight = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string4 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (integer4 == 641)
            {
                string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double4).objectNameResolved;
                imageHeight = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
            }
            else if (integer4 == 651)
            {
                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double4).objectNameResolved;
                imageHeight = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }

            // A positive objectID replaces the caller's newObjectNameResolved with the name from
            // the command 8501 procedure line, so the target list is found through the ID instead.
            if (objectID > 0)
            {
                newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8501 && x.ObjectID == objectID).objectNameResolved;
            }

            // The frame number has no 641 case, so it can come only from a literal or an integer
            // variable.
            if (integer5 == 51)
            {
                Draw8512FrameNumber = Convert.ToInt32(double5);
            }
            else if (integer5 == 652)
            {
                Draw8512FrameNumber = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string5 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }
            else if (integer5 == 651)
            {
                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double5).objectNameResolved;
                Draw8512FrameNumber = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
            }

            // The frame number is 1-based: frame 1 reads index 0 of the BitmapList variable's
            // list. Drawing below changes this Bitmap object in place.
            object modifiedBitmap = ((List<object>)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID).ImageBitmapList)[Draw8512FrameNumber - 1];

            // When integer7 is 1, the drawing covers the whole frame starting at the origin,
            // whatever coordinates were resolved. integer7 is also used as an object ID at 135 and
            // 161, so those lookups then use ID 1.
            if (integer7 == 1)
            {
                xPosition = 0;
                yPosition = 0;
                imageWidth = ((Bitmap)modifiedBitmap).Width;
                imageHeight = ((Bitmap)modifiedBitmap).Height;
            }

            if (commandID == 8512)
            {
                Bitmap imageBitmap = null;
                // Source mode 2 is selected by either the string or the integer form. It resolves
                // the command 9100 procedure line with ObjectID integer7 to the name of a Bitmap
                // variable.
                if (string3 == "2" || integer6 == 2)
                {
                    string imageID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == integer7).objectNameResolved;
                    imageBitmap = (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == imageID && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ImageBitmap;
                }

                // Mode 3 reads the Bitmap variable named by string4. Because it is checked after
                // mode 2, it wins when string3 is "2" and integer6 is 3. If neither mode matches,
                // imageBitmap stays null.
                if (string3 == "3" || integer6 == 3)
                {
                    imageBitmap = (Bitmap)SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string4 && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ImageBitmap;
                }




                // Graphics.FromImage paints straight onto the frame bitmap, and the using block
                // disposes the Graphics object once DrawImage finishes. The image is scaled to
                // imageWidth by imageHeight at the resolved position.
                using (Graphics graphics = Graphics.FromImage((Bitmap)modifiedBitmap))
                {

                    // Draw the image at the specified position
                    graphics.DrawImage(imageBitmap, xPosition, yPosition, imageWidth, imageHeight);

                }

            }
            else if (commandID == 8513)
            {
                // Selects the text by integer6. With any other value stringToPrint stays null.
                string stringToPrint = null;
                // Mode 661 maps the command 7005 procedure line with ObjectID integer7 to the name
                // of a string variable (type 2).
                if (integer6 == 661)
                {
                    string textID = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer7).objectNameResolved;
                    stringToPrint = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == textID && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }

                // Mode 662 takes the string variable named directly by string7.
                if (integer6 == 662)
                {
                    stringToPrint = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string7 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                }

                // The text is drawn in 16-point Arial, in black, wrapped inside the rectangle
                // given by the resolved position and size.
                using (Graphics graphics = Graphics.FromImage((Bitmap)modifiedBitmap))
                {
                    // Define the font and brush for drawing the string
                    Font font = new Font("Arial", 16);
                    SolidBrush brush = new SolidBrush(Color.Black);

                    // Define the layout rectangle
                    RectangleF layoutRect = new RectangleF(xPosition, yPosition, imageWidth, imageHeight);

                    // Create a centered StringFormat object
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;

                    // Draw the string onto the image
                    graphics.DrawString(stringToPrint, font, brush, layoutRect);


                }


            }

            // The frame is written back to every BitmapList variable with this name in the
            // published app. Any exception during the write-back, such as an out-of-range frame
            // index, is caught and ignored, so the method returns normally.
            try
            {
                // ToList copies the matches first, so ForEach runs over that copy rather than over
                // the Where query.
                SharedDataStructures.AppVariablesList.Where(x => x.VariableName == newObjectNameResolved && x.VariableType == "BitmapList" && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c =>
                {
                    ((List<object>)c.ImageBitmapList)[Draw8512FrameNumber - 1] = modifiedBitmap;
                });





            }
            catch { }
        }

        #endregion
    }
}
