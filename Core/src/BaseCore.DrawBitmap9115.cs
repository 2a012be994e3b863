/*
 * Draws onto a bitmap stored in the shared application variables list, either as a filled rounded
 * rectangle or, when no fill color is given, by rounding the bitmap's corners to transparent.
 * Geometry starts from the double arguments. Each value can be replaced through VariableTypeHelper
 * when its matching integer is positive, and a "Rectangle" app component can replace all four
 * position and size values when integer7 is positive. Fill and outline colors are resolved by name
 * from type 9 variables. The finished bitmap object is then written back to every matching
 * "Bitmap" variable of the published app.
 */
using System.Data.SQLite;
using Folio.SharedDataStructure;
using System;
using System.Linq;
using System.Drawing;
using myDouble = System.Double;
using myInt = System.Int32;
using myString = System.String;
using System.Drawing.Drawing2D;
using Folio.Win;

#pragma warning disable IDE1006 // Naming Styles

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// Inputs as used here: double1 to double4 are X, Y, width and height, double5 is the
        /// corner radius, double6 is the pen color object ID and double7 is the pen width. string1
        /// and string3 are the fill and pen color names, integer1 to integer5 select variable
        /// overrides, integer6 is the fill color object ID and integer7 is the rectangle component
        /// ID.
        /// </summary>
        public void drawBitmap9115(myInt CommandID, myInt newObjectID, myString newObjectNameResolved,
            SQLiteConnection localConnection,
            myInt integer1,
            myInt integer2,
            myInt integer3,
            myInt integer4,
            myInt integer5,
            myInt integer6,
            myInt integer7,
            myString string1,
            myString string2,
            myString string3,
            myString string4,
            myString string5,
            myDouble double1,
            myDouble double2,
            myDouble double3,
            myDouble double4,
            myDouble double5,
            myDouble double6,
            myDouble double7,
            myString parent,
            myInt ParentID,
            myInt ExceptionProcedureID
            ) // DRAW BITMAP ON FILE
        {
            // DRAW A ROCTANGLE

            {

                // A positive object ID replaces the passed bitmap name with the name on the
                // procedure line that has ProcedureID -1, CommandID 9100 and that ObjectID.
                if (newObjectID > 0)
                {
                    // OVERWRITE THE ObjectNameResolved WITH THE INTERNAL LOCAL BITMAP NAME
                    newObjectNameResolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9100 && x.ObjectID == newObjectID).objectNameResolved;
                }


                // Convert.ToInt32 rounds to the nearest even integer, so 2.5 becomes 2 and 3.5
                // becomes 4.
                myInt drawRectangleCornerRadius = System.Convert.ToInt32(double5);

                myInt drawRectangleX =   System.Convert.ToInt32 (double1);
                myInt drawRectangleY =   System.Convert.ToInt32 (double2);

                myInt drawRectangleWidth =  System.Convert.ToInt32(double3);
                myInt drawRectangleHeight = System.Convert.ToInt32(double4);


                // These defaults matter only when a color name is found, because an empty name
                // takes the RoundCorners branch and never builds the fill brush.
                myInt color_alpha = 0;
                myInt color_red = 255;
                myInt color_green = 255;
                myInt color_blue = 255;

                myString colorName = string1;

                // A positive integer6 replaces string1 with the name on the CommandID 9050
                // procedure line for that object ID.
                if (integer6 > 0)
                {
                    // THE COLOR VARIABLE WAS A VARIABLE AND NOT A NAME
                    colorName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x =>
                       x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer6).objectNameResolved;
                }

                // Each channel repeats the same lookup: the first variable with this name, type 9
                // and the published app ID.
                if (colorName != null && colorName != "")
                {

                    color_alpha = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == colorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Alpha);

                    color_red = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == colorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Red); ;
                    color_green = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == colorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Green); ;
                    color_blue = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == colorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Blue); ;

                }

                myInt penColor_alpha = 0;
                myInt penColor_red = 255;
                myInt penColor_green = 255;
                myInt penColor_blue = 255;

                myString penColorName = string3;

                Pen drawRectanglePen = null;
                // The pen color object ID arrives as a double and is compared directly against
                // ObjectID.
                if (double6 > 0)
                {
                    penColorName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x =>
                        x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID ==  double6).objectNameResolved;
                }


                // With no pen color name, null is passed as the pen to FillRoundedRectangle.
                if (penColorName == null || penColorName == "")
                {
                    drawRectanglePen = null;
                }
                else
                {
                    penColor_alpha = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == penColorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Alpha);

                    penColor_red = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == penColorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Red); ;
                    penColor_green = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == penColorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Green); ;
                    penColor_blue = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == penColorName && x.VariableTypeInteger == 9 && x.AppID == SharedDataStructures.publishedApID).AppColor.Blue); ;


                    // The pen width is rounded from double7. Inset alignment draws the stroke
                    // inside the rectangle's bounds rather than centred on its edge.
                    drawRectanglePen = new Pen(Color.FromArgb(penColor_alpha, penColor_red, penColor_green, penColor_blue), System.Convert.ToInt32(double7));
                    drawRectanglePen.Alignment = PenAlignment.Inset;

                }


                // The helper's result is converted to double and then cast, which truncates toward
                // zero. So 12.7 becomes 12, unlike the rounding applied to the raw doubles above.
                if (integer1 > 0)
                {
                    drawRectangleX = (myInt)System.Convert.ToDouble(VariableTypeHelper(double1.ToString(), null, integer1, System.Convert.ToInt32(double1), null, 0, 0, 0));
                }

                if (integer2 > 0)
                {
                    drawRectangleY = (myInt)System.Convert.ToDouble(VariableTypeHelper(double2.ToString(), null, integer2, System.Convert.ToInt32(double2), null, 0, 0, 0));
                }


                if (integer3 > 0)
                {
                    drawRectangleWidth = (myInt)System.Convert.ToDouble(VariableTypeHelper(double3.ToString(), null, integer3, System.Convert.ToInt32(double3), null, 0, 0, 0));
                }

                if (integer4 > 0)
                {
                    drawRectangleHeight = (myInt)System.Convert.ToDouble(VariableTypeHelper(double4.ToString(), null, integer4, System.Convert.ToInt32(double4), null, 0, 0, 0));
                }

                if (integer5 > 0)
                {
                    drawRectangleCornerRadius = (myInt)System.Convert.ToDouble(VariableTypeHelper(double5.ToString(), null, integer5, System.Convert.ToInt32(double5), null, 0, 0, 0));
                }



                // This step runs after the variable overrides, so a matching component wins over
                // them. The corner radius is not taken from the component.
                if (integer7 > 0)
                {
                    // OVERWRITE THE DIMENSIONS USING APPCOMPONENTS
                    string RectangleName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == integer7).objectNameResolved;

                    // When no "Rectangle" component has this name for the published app, acReg is
                    // null and the earlier values stay.
                    AppComponents acReg =  SharedDataStructures.AppComponentsList.FirstOrDefault(x  => x.ComponentName == RectangleName && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Rectangle");

                    if (acReg != null)
                    {
                        drawRectangleX      = System.Convert.ToInt32 (acReg.Double1);
                        drawRectangleY      = System.Convert.ToInt32 (acReg.Double2);
                        drawRectangleWidth  = System.Convert.ToInt32 (acReg.Double3);
                        drawRectangleHeight = System.Convert.ToInt32 (acReg.Double4);
                    }
                }



                // The bitmap is found by the resolved name, a variable type of "Bitmap" and the
                // published app ID.
                object ImageBitmap9115 =
                    SharedDataStructures.AppVariablesList.FirstOrDefault(x =>
                       x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID).ImageBitmap;



                // The rectangle is built only after all overrides have been applied.
                Rectangle drawRectangleRect = new Rectangle(drawRectangleX, drawRectangleY, drawRectangleWidth, drawRectangleHeight);

                // A gray placeholder brush exists so that the Dispose call below always has a
                // brush.
                SolidBrush drawRectangleFillBrush = new SolidBrush(Color.FromArgb(255, 155, 155, 155));


                try
                {
                    // Without a fill color, the rectangle, brush and pen are ignored, and only the
                    // bitmap's corners are rounded using the corner radius.
                    if (colorName == null || colorName == "")
                    {
                        // The local reference is replaced with what RoundCorners returns, which
                        // the write-back at the end depends on.
                        ImageBitmap9115 = RoundCorners((Bitmap)ImageBitmap9115, drawRectangleCornerRadius, Color.Transparent);
                    }
                    else
                    {
                        drawRectangleFillBrush = new SolidBrush(Color.FromArgb(color_alpha, color_red, color_green, color_blue));

                        using Graphics drawRectanglegfx = Graphics.FromImage((Bitmap)ImageBitmap9115);

                        // PixelOffsetMode.None keeps the default pixel sampling for the shapes
                        // drawn here.
                        drawRectanglegfx.PixelOffsetMode = PixelOffsetMode.None;

                        // The drawing goes straight onto the stored bitmap through the Graphics
                        // object. The using declaration disposes that Graphics object when the
                        // else block ends.
                        ImageEditorClass.FillRoundedRectangle(drawRectanglegfx, drawRectangleFillBrush, drawRectangleRect, drawRectangleCornerRadius, drawRectanglePen);

                    }
                }
                catch
                {
                    // Any failure in drawing is absorbed here, leaving the bitmap as far as it
                    // got, and the brush is reset so Dispose still has a brush.
                    drawRectangleFillBrush = new SolidBrush(Color.FromArgb(255, 155, 155, 155));
                }


                // Only the brush currently referenced is disposed here.
                drawRectangleFillBrush.Dispose();



                // save the modifications

                SharedDataStructures.AppVariablesList.Where(x =>
                x.VariableName == newObjectNameResolved && x.VariableType == "Bitmap" && x.AppID == SharedDataStructures.publishedApID)
                    .ToList().ForEach(c =>
                    {
                        // Every variable matching the name, type and app receives the same object.
                        // This is what stores a RoundCorners result; in the fill branch it
                        // reassigns the bitmap that was drawn on.
                        c.ImageBitmap = ImageBitmap9115;
                    }
                );




            }


        }
    }
}
