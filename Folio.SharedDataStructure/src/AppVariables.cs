using System;
using System.Collections.Generic;
using System.Drawing;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Variable Json Request that's used between client and the host
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1844:Provide memory-based overrides of async methods when subclassing 'Stream'", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2215:Dispose methods should call base class dispose", Justification = "<Pending>")]
    [System.Diagnostics.DebuggerDisplay("{IntegerValue}", Name = "{VariableName}")]
    public class AppVariables
    {

        #region Color
        /// <summary>
        /// AppBackColor
        /// </summary>
        public Color AppBackColor { get; set; }
        #endregion

        #region Co-Ordinate
        /// <summary>
        /// App ID.
        /// </summary>
        public int AppID { get; set; }

        /// <summary>
        /// App Type
        /// </summary>
        public string? AppType { get; set; }

        /// <summary>
        /// App Version
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1720:Identifiers should not contain type names", Justification = "<Pending>")]
        public int AppVersion { get; set; }
        #endregion

        #region Allocate data
        /// <summary>
        /// Variable Name.
        /// </summary>
        public string VariableName { get; set; }

        /// <summary>
        /// Variable Name resolved
        /// </summary>
        public string? VariableNameResolved { get; set; }

        /// <summary>
        /// Variable Type
        /// </summary>
        public string VariableType { get; set; }

        /// <summary>
        /// Variable Type Integer
        /// </summary>
        public int VariableTypeInteger { get; set; }
        #endregion

        #region Data fields
        /// <summary>
        /// Boolean Value.
        /// </summary>
        public bool? BooleanValue { get; set; }

        /// <summary>
        /// Long Value.
        /// </summary>
        public long LongValue { get; set; }

        /// <summary>
        /// Integer Value.
        /// </summary>
        public long IntegerValue { get; set; }

        /// <summary>
        /// Double Value.
        /// </summary>
        public double DoubleValue { get; set; }

        /// <summary>
        /// Blob Value.
        /// </summary>
        public byte[] BlobValue { get; set; }

        /// <summary>
        /// Coding User id
        /// </summary>
        public int CodingUserID { get; set; }

        /// <summary>
        /// Coding App id
        /// </summary>
        public int CodingAppID { get; set; }

        /// <summary>
        /// String Value.
        /// </summary>
        public string? StringValue { get; set; }

        /// <summary>
        /// Long String Value.
        /// </summary>
        public string? LongStringValue { get; set; }

        /// <summary>
        /// DateTime Value.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        ///The variable is Null.
        /// </summary>
        public bool IsNull { get; set; }

        /// <summary>
        /// Object ID
        /// </summary>
        public int ObjectID { get; set; }
        #endregion

        #region Call Procedure
        /// <summary>
        /// should call it or not at app close
        /// </summary>
        public int appCloseCall { get; set; }

        /// <summary>
        /// Called procedure when the app closes
        /// </summary>
        public int appCloseCalledProcedureID { get; set; }

        /// <summary>
        /// What File Count
        /// </summary>
        public string appCloseFileCount { get; set; }

        /// <summary>
        /// WHat File Type
        /// </summary>
        public string appCloseFileType { get; set; }
        #endregion


        #region Special Data
        /// <summary>
        /// PDF Byte Stream
        /// </summary>
        public byte[] PDFStream { get; set; }

        /// <summary>
        /// ImageBitmap
        /// </summary>
        public object? ImageBitmap { get; set; }

        /// <summary>
        /// ImageBitmap List
        /// </summary>
        public List<object>? ImageBitmapList { get; set; }
        #endregion

        /// <summary>
        /// AppColorClass
        /// </summary>

        public class AppColorClass
        {
            /// <summary>
            /// Red.
            /// </summary>
            public int Red { get; set; }

            /// <summary>
            /// Green.
            /// </summary>
            public int Green { get; set; }

            /// <summary>
            /// Blue.
            /// </summary>
            public int Blue { get; set; }

            /// <summary>
            /// Alpha.
            /// </summary>
            public int Alpha { get; set; }
        }
        #region AppColor
        /// <summary>
        /// App Color
        /// </summary>
        public AppColorClass AppColor { get; set; }
        #endregion
        /// <summary>
        /// Polygon Points
        /// </summary>
        public Dictionary<int, Point> PolygonPoints { get; set; }

        #region Local variables
        /// <summary>
        /// Procedure a local variable belongs to
        /// </summary>
        public int ProcedureID { get; set; }

        /// <summary>
        /// Whether the variable is local to a procedure
        /// </summary>
        public bool localVariable { get; set; }
        #endregion
    }
}
