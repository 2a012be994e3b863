/*
 * Two static helpers for WinForms drawing: one turns a Bitmap into a Cursor through its icon
 * handle, the other maps a short letter code to a FontStyle flag combination.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Core
{
    class CoreHelper
    {
        public static Cursor CursorFromBitmap(Bitmap bmp)
        {        
            // GetHicon creates a new native icon handle from the bitmap, and the Cursor then wraps
            // that handle.
            IntPtr ptr = bmp.GetHicon();
            Cursor cursor = new Cursor(ptr);
            // Reflection sets Cursor's non-public ownHandle flag to true for the wrapped handle;
            // this works only while that private field exists under that name.
            System.Reflection.FieldInfo fi = typeof(Cursor).GetField("ownHandle",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            fi.SetValue(cursor, true);
            return cursor;
        }

        /// <summary>
        /// The letters must come in the order B, I, U. Any other string, such as "UB" or "bold",
        /// and null as well, matches no case and yields Regular.
        /// </summary>
        public static FontStyle getFontStyle(string fontWeight)
        {
            FontStyle fStyle = FontStyle.Regular;
            switch (fontWeight)
            {
                case "":
                    fStyle = FontStyle.Regular;
                    break;
                case "BIU":
                    fStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
                    break;
                case "BI":
                    fStyle = FontStyle.Bold | FontStyle.Italic;
                    break;
                case "BU":
                    fStyle = FontStyle.Bold | FontStyle.Underline;
                    break;
                case "IU":
                    fStyle = FontStyle.Italic | FontStyle.Underline;
                    break;
                case "B":
                    fStyle = FontStyle.Bold;
                    break;
                case "I":
                    fStyle = FontStyle.Italic;
                    break;
                case "U":
                    fStyle = FontStyle.Underline;
                    break;
            }
            return fStyle;
        }
    }
}
