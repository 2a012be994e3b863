/*
 * Draws a piece of text onto a bitmap stored in the shared app-variable list, then assigns that
 * bitmap to every Bitmap variable with the same name. The method first resolves the target name.
 * It then resolves the layout rectangle through VariableTypeHelper or from a stored Rectangle
 * component, and builds font, colour and alignment from a Font component. Finally it picks the
 * text source by the code in integer5. It reads and writes several static fields of
 * SharedDataStructures (drawLabelFontStyle, the drawLabel colour and size fields,
 * readerQueryPointer, hashTable, dictionary), so values left by one call can affect the next.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Text;

using Folio.SharedDataStructure;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Roles of the parameters as used here: double1 to double4 give x, y, width and height,
        /// with integer1 to integer4 passed alongside them to VariableTypeHelper. double5 is a font
        /// line ID, integer5 selects the text source, integer6 is an object ID, integer7 is a
        /// rectangle ID, string1 is literal text or a variable name or ID, string3 is a column name
        /// and string4 is a reader name prefix.
        /// </summary>
        public void drawBitmap9112(int CommandID, int newObjectID, string newObjectNameResolved, SQLiteConnection localConnection, int integer1, int integer2,
    int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string3, string string4, string string5, double double1, double double2,
    double double3, double double4, double double5, double double6, double double7, string parent, int ParentID, int ExceptionProcedureID)
        {
            // A positive newObjectID replaces the passed name with the CommandID 9100 procedure
            // line of ProcedureID -1, so such a line must exist or the member access throws.
            if (newObjectID > 0)
            {
                newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
        .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID)
        .objectNameResolved;
            }

            float drawLabelFontId = Convert.ToSingle(double5);

            float x = Convert.ToSingle(double1);
            float y = Convert.ToSingle(double2);
            float w = Convert.ToSingle(double3);
            float h = Convert.ToSingle(double4);
            string straux = "";

            // Each coordinate goes to VariableTypeHelper as text and as Convert.ToInt32 of the
            // double, which rounds half to even, so 10.5 gives 10 and 11.5 gives 12.
            x = Convert.ToSingle(VariableTypeHelper(double1.ToString(), null, integer1, Convert.ToInt32(double1), null, 0, 0, 0));
            y = Convert.ToSingle(VariableTypeHelper(double2.ToString(), null, integer2, Convert.ToInt32(double2), null, 0, 0, 0));
            w = Convert.ToSingle(VariableTypeHelper(double3.ToString(), null, integer3, Convert.ToInt32(double3), null, 0, 0, 0));
            h = Convert.ToSingle(VariableTypeHelper(double4.ToString(), null, integer4, Convert.ToInt32(double4), null, 0, 0, 0));

            string str = null;

            // The bitmap must exist under this name, type and app, otherwise reading ImageBitmap
            // throws before anything is drawn.
            object ImageBitmap9112 = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == newObjectNameResolved
            && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ImageBitmap;

            // Only a positive double5 selects a new font name through the CommandID 8001 line;
            // otherwise drawLabelFontStyle keeps whatever an earlier call left there.
            int coisaDiferente = Convert.ToInt32(double5);
            if (coisaDiferente > 0)
            {
                SharedDataStructures.drawLabelFontStyle = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == drawLabelFontId).objectNameResolved;
            }

            // Defaults used when no Font component matches: 16-point Arial in opaque black.
            Font font = new Font("Arial", 16);
            SolidBrush brush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));

            StringFormat stringFormat = new StringFormat();
            AppComponents _AppComponents = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == SharedDataStructures.drawLabelFontStyle
        && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Font");

            if (_AppComponents != null)
            {
                // Integer1 is a key into fontNameDictionary, and Integer2 to Integer4 are the red,
                // green and blue parts of the text colour.
                int fntdict = _AppComponents.Integer1;
                SharedDataStructures.drawLabelRed = _AppComponents.Integer2;
                SharedDataStructures.drawLabelGreen = _AppComponents.Integer3;
                SharedDataStructures.drawLabelBlue = _AppComponents.Integer4;
                int drawLabelRGBAlpha = _AppComponents.Integer5;
                SharedDataStructures.drawLabelFontSize = Convert.ToSingle(_AppComponents.Double1);
                string font9112 = _AppComponents.String1;
                straux = _AppComponents.String2;
                string drawLabelTextAlign = _AppComponents.String3;

                // A non-empty fontNameDictionary overrides String1 with its own entry, and its
                // indexer throws if the key is absent.
                if (SharedDataStructures.fontNameDictionary.Count > 0)
                {
                    font9112 = SharedDataStructures.fontNameDictionary[fntdict];
                }

                // Any value other than Left, Center or Right, including null, centres the text.
                switch (drawLabelTextAlign)
                {
                    case "Left":
                        stringFormat.Alignment = StringAlignment.Near;
                        break;
                    case "Center":
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    case "Right":
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    default:
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                }
                stringFormat.LineAlignment = StringAlignment.Near;

                FontStyle fStyle = FontStyle.Regular;
                // Only these exact letter orders are recognised, so "IB" or "bi" falls back to
                // Regular.
                if (straux == "") { fStyle = FontStyle.Regular; }
                else if (straux == "BIU") { fStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline; }
                else if (straux == "BI") { fStyle = FontStyle.Bold | FontStyle.Italic; }
                else if (straux == "BU") { fStyle = FontStyle.Bold | FontStyle.Underline; }
                else if (straux == "IU") { fStyle = FontStyle.Italic | FontStyle.Underline; }
                else if (straux == "B") { fStyle = FontStyle.Bold; }
                else if (straux == "I") { fStyle = FontStyle.Italic; }
                else if (straux == "U") { fStyle = FontStyle.Underline; }

                font = new Font(font9112, SharedDataStructures.drawLabelFontSize, fStyle);
                try
                {
                    // Color.FromArgb throws for parts outside 0 to 255, so a stored red of 300
                    // yields a black brush.
                    brush = new SolidBrush(Color.FromArgb(255, SharedDataStructures.drawLabelRed, SharedDataStructures.drawLabelGreen, SharedDataStructures.drawLabelBlue));
                }
                catch
                {
                    brush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                }
            }

            try
            {
                // A positive integer7 takes the geometry from the Rectangle component named by the
                // CommandID 9123 line. Any failure in that lookup is swallowed and the resolved x,
                // y, w and h stay in use.
                if (integer7 > 0)
                {
                    int rectangleId = integer7;
                    string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
        .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == rectangleId).objectNameResolved;
                    AppComponents AppComponents = SharedDataStructures.AppComponentsList.
        FirstOrDefault(x => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");

                    if (AppComponents != null)
                    {
                        x = Convert.ToSingle(AppComponents.Double1);
                        y = Convert.ToSingle(AppComponents.Double2);
                        w = Convert.ToSingle(AppComponents.Double3);
                        h = Convert.ToSingle(AppComponents.Double4);
                    }
                }
            }
            catch { }

            // Text is laid out and wrapped within this rectangle.
            RectangleF rectf = new RectangleF(x, y, w, h);

            // Codes 662, 652 and 642 read a string, integer or double variable named by string1
            // (type codes 2, 1 and 3). Codes 661, 651 and 641 find the name through a 7005, 7004
            // or 7006 procedure line. Code 51 uses string1 itself and code 91 reads a reader cell.
            // Any other code leaves str null, and only 662 tolerates a missing variable, giving
            // null instead of throwing.
            if (integer5 == 662)
            {
                str = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableTypeInteger == 2 &&
                x.AppID == SharedDataStructures.publishedApID)?.StringValue;
            }

            else if (integer5 == 661)
            {
                string VariableName_7005 = null;
                // A positive integer6 is used as the object ID; otherwise string1 is parsed as
                // one, and Convert.ToInt32 throws on non-numeric text.
                if (integer6 > 0)
                {
                    VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer6).objectNameResolved;
                }
                else
                {
                    VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == Convert.ToInt32(string1)).objectNameResolved;
                }
                str = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 &&
                x.AppID == SharedDataStructures.publishedApID).StringValue;

            }

            else if (integer5 == 652)
            {
                str = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableTypeInteger == 1 &&
                x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
            }

            else if (integer5 == 651)
            {
                string Name7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == integer6).objectNameResolved;
                str = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Name7004 && x.VariableTypeInteger == 1 &&
                x.AppID == SharedDataStructures.publishedApID).IntegerValue.ToString();
            }

            else if (integer5 == 641)
            {
                string Name7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == integer6).objectNameResolved;
                // The double is formatted with the current culture, so its decimal separator can
                // vary by machine.
                str = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == Name7006 &&
                x.AppID == SharedDataStructures.publishedApID && x.VariableTypeInteger == 3).DoubleValue.ToString();
            }

            else if (integer5 == 642)
            {
                str = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string1 && x.VariableTypeInteger == 3 &&
                x.AppID == SharedDataStructures.publishedApID).DoubleValue.ToString();
            }

            else if (integer5 == 51) { str = string1; }

            else if (integer5 == 91)
            {
                // The reader component is found by appending "Command", so string4 "Orders" looks
                // up "OrdersCommand". Its current row, row table and column map are then copied
                // into the shared static fields.
                string queryFrom = string4 + "Command";
                AppComponents AppComponents = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentType == "Reader" && x.ComponentName == queryFrom && x.AppID == SharedDataStructures.publishedApID);
                SharedDataStructures.readerQueryPointer = AppComponents.rowsNumber;
                SharedDataStructures.hashTable = AppComponents.hash;
                SharedDataStructures.dictionary = AppComponents.dic;

                string val = null;
                try
                {
                    // hash holds rows keyed by row number, and dictionary maps the column name in
                    // string3 to an index within a row's list.
                    Dictionary<int, List<object>> rows = (Dictionary<int, List<object>>)SharedDataStructures.hashTable;
                    // With 3 rows a pointer of 3 passes this check, but rows[3] must still exist
                    // as a key. A failed check or any exception here leaves val null.
                    if (rows.Count >= SharedDataStructures.readerQueryPointer && SharedDataStructures.dictionary.ContainsKey(string3))
                    {
                        // Byte arrays are decoded as text with Encoding.Default, and other values
                        // use ToString. A null cell throws on GetType, which is caught and leaves
                        // val null.
                        if (rows[SharedDataStructures.readerQueryPointer][SharedDataStructures.dictionary[string3]].GetType().Name == "Byte[]")
                        {
                            val = Encoding.Default.GetString((byte[])rows[SharedDataStructures.readerQueryPointer][SharedDataStructures.dictionary[string3]]);
                        }
                        else
                        {
                            val = rows[SharedDataStructures.readerQueryPointer][SharedDataStructures.dictionary[string3]].ToString();
                        }
                    }
                }
                catch { }
                str = val;
            }

            // Drawing happens directly on the stored bitmap object, not on a new image.
            using (Graphics graphics = Graphics.FromImage((Bitmap)ImageBitmap9112))
            {
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                graphics.DrawString(str, font, brush, rectf, stringFormat);
            }
            // Whichever font and brush were last assigned are released here, after drawing is
            // complete.
            font.Dispose();
            brush.Dispose();

            // Every Bitmap variable with this name in the published app is assigned the drawn
            // bitmap, not just the first match read earlier.
            List<AppVariables> _data9202 = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == newObjectNameResolved &&
        x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ToList();
            _data9202.ForEach(c => c.ImageBitmap = ImageBitmap9112);
        }
    }
}
