using System.Collections.Generic;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Component Json Request that's used between client and the host
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1844:Provide memory-based overrides of async methods when subclassing 'Stream'", Justification = "<Pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Usage", "CA2215:Dispose methods should call base class dispose", Justification = "<Pending>")]
    [System.Diagnostics.DebuggerDisplay("{AppID}", Name = "{ComponentName}")]
    public class AppComponents
    {
        /// <summary>
        /// Component ID Pools that is corresponding to the componnet delegates
        /// </summary>
        public Dictionary<string, int> dic;

        /// <summary>
        /// Component Id Pool for fast lookup that's corresponding to the componnet delegates
        /// </summary>
        public Dictionary<int, List<dynamic>> hash;
        #region Cooridnation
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

        /// <summary>
        /// Component Type
        /// </summary>
        public string? ComponentType { get; set; }

        /// <summary>
        /// Component ID.
        /// </summary>
        public int ComponentID { get; set; }

        /// <summary>
        /// Component Name.
        /// </summary>
        public string ComponentName { get; set; }

        /// <summary>
        /// Component Name Is Resolved.
        /// </summary>
        public string? ComponentNameResolved { get; set; }
        #endregion
        #region Miscellaneous data
        /// <summary>
        /// String 1.
        /// </summary>
        public string? String1 { get; set; }

        /// <summary>
        /// String 2.
        /// </summary>
        public string? String2 { get; set; }

        /// <summary>
        /// String 3.
        /// </summary>
        public string? String3 { get; set; }

        /// <summary>
        /// String 4.
        /// </summary>
        public string? String4 { get; set; }

        /// <summary>
        /// String 5.
        /// </summary>
        public string? String5 { get; set; }

        /// <summary>
        /// Double 1.
        /// </summary>
        public double Double1 { get; set; }

        /// <summary>
        /// Double 2.
        /// </summary>
        public double Double2 { get; set; }

        /// <summary>
        /// Double 3.
        /// </summary>
        public double Double3 { get; set; }

        /// <summary>
        /// Double 4.
        /// </summary>
        public double Double4 { get; set; }

        /// <summary>
        /// Double 5.
        /// </summary>
        public double Double5 { get; set; }

        /// <summary>
        /// Integer 1.
        /// </summary>
        public int Integer1 { get; set; }

        /// <summary>
        /// Integer 2.
        /// </summary>
        public int Integer2 { get; set; }

        /// <summary>
        /// Integer 3.
        /// </summary>
        public int Integer3 { get; set; }

        /// <summary>
        /// Integer 4.
        /// </summary>
        public int Integer4 { get; set; }

        /// <summary>
        /// Integer 5.
        /// </summary>
        public int Integer5 { get; set; }
        #endregion
        #region Call Procedure
        /// <summary>
        /// On Mouse Wheel Down Call Event ID
        /// </summary>
        public int onMouseWheelDown { get; set; }

        /// <summary>
        /// On Mouse Wheel Up Call Event ID
        /// </summary>
        public int onMouseWheelUp { get; set; }
        /// <summary>
        /// On Mouse Enter Call Event ID
        /// </summary>
        public int onMouseEnter { get; set; }

        /// <summary>
        /// On Mouse Leave Call Event ID
        /// </summary>
        public int onMouseLeave { get; set; }

        /// <summary>
        /// On Mouse Hover Call Event ID
        /// </summary>
        public int onMouseHover { get; set; }

        /// <summary>
        /// On Mouse Left Button Down Call Event
        /// </summary>
        public int onMouseleftDown { get; set; }

        /// <summary>
        /// On Mouse Left Button Up Call Event
        /// </summary>
        public int onMouseleftUp { get; set; }

        /// <summary>
        /// On Click Call Event ID
        /// </summary>
        public int onClick { get; set; }

        /// <summary>
        /// On Click Call Event ID Based on location
        /// </summary>
        public int onClickBasedOnMouseLocation { get; set; }

        /// <summary>
        /// On Right Click Call Event ID
        /// </summary>
        public int onRightClick { get; set; }

        /// <summary>
        /// On Enter Call Event ID
        /// </summary>


        public int onEnter { get; set; }

        /// <summary>
        /// Name is resolved
        /// </summary>
        public string? objectNameResolved { get; set; }

        /// <summary>
        /// Coding User
        /// </summary>
        public int CodingUserID { get; set; }

        /// <summary>
        /// Parent Name is resolved.
        /// </summary>
        public string? ParentNameResolved { get; set; }

        /// <summary>
        /// on String Change Call
        /// </summary>
        public int OnChange { get; set; }

        /// <summary>
        /// on Size Change
        /// </summary>
        public int OnResize { get; set; }

        /// <summary>
        /// On KeyDown
        /// </summary>
        public int OnKeyDown { get; set; }

        /// <summary>
        /// On KeyDownInterval
        /// </summary>
        public int OnKeyDownInterval { get; set; }

        /// <summary>
        /// Drag Enable
        /// </summary>
        public bool OnDrag { get; set; }

        /// <summary>
        /// Drag Call
        /// </summary>
        public int OnDragCall { get; set; }

        /// <summary>
        /// Drop Call
        /// </summary>
        public int OnDropCall { get; set; }

        /// <summary>
        /// Drop Data Variable Info
        /// </summary>
        public string? OnDropDataInfoVariable { get; set; }

        /// <summary>
        /// Parent Folder Name
        /// </summary>
        public string? parentFolderVariable { get; set; }

        /// <summary>
        /// Component Tag
        /// </summary>
        public string? Tag { get; set; }

        /// <summary>
        /// On Special Key
        /// </summary>
        public int OnSpecialKey { get; set; }
        /// <summary>
        /// On KeyDown KeyValuePair
        /// </summary>
        public Dictionary<int, int> OnKeyDownKeyValuePair { get; set; }

        /// <summary>
        /// onDoubleClickId
        /// </summary>
        public int OnDoubleClick { get; set; }

        /// <summary>
        /// onRightDoubleClickId
        /// </summary>
        public int OnRightDoubleClick { get; set; }

        /// <summary>
        /// mouse cursor change
        /// </summary>
        public bool MouseCursorChange { get; set; }

        /// <summary>
        /// mouse cursor Width
        /// </summary>
        public int MouseCursorWidth { get; set; }

        /// <summary>
        /// mouse cursor Height
        /// </summary>
        public int MouseCursorHeight { get; set; }

        /// <summary>
        /// mouse cursor X
        /// </summary>
        public int MouseCursorVariableX { get; set; }

        /// <summary>
        /// mouse cursor Y
        /// </summary>
        public int MouseCursorVariableY { get; set; }

        /// <summary>
        /// mouse cursor point X
        /// </summary>
        public int MouseCursorPointX { get; set; }

        /// <summary>
        /// mouse cursor point Y
        /// </summary>
        public int MouseCursorPointY { get; set; }

        /// <summary>
        /// mouse right click variable name X
        /// </summary>
        public string? MouseRightClickXName { get; set; }

        /// <summary>
        /// mouse right click variable name Y
        /// </summary>
        public string? MouseRightClickYName { get; set; }


        /// <summary>
        /// mouse drag click variable name X
        /// </summary>
        public string? MouseDragClickXName { get; set; }

        /// <summary>
        /// mouse drag click variable name Y
        /// </summary>
        public string? MouseDragClickYName { get; set; }
        #endregion

        #region FileImport
        /// <summary>
        /// Object ID
        /// </summary>
        public int ObjectID { get; set; }

        /// <summary>
        /// Rows Number.
        /// </summary>
        public int rowsNumber { get; set; }

        /// <summary>
        /// Total rows Number.
        /// </summary>
        public int TotalRowsNumber { get; set; }

        /// <summary>
        /// Property ID.
        /// </summary>
        public int propotyID { get; set; }

        /// <summary>
        ///The variable is Null.
        /// </summary>
        public bool IsNull { get; set; }

        /// <summary>
        /// Cursor Bitmap Image
        /// </summary>
        public object? CursorBitmap { get; set; }

        #endregion

        #region Procedure data
        /// <summary>
        /// Procedure the component belongs to
        /// </summary>
        public int ProcedureID { get; set; }

        /// <summary>
        /// 1 while the component's values are in use
        /// </summary>
        public int Command4Active { get; set; }

        /// <summary>
        /// Procedure the image's right click runs
        /// </summary>
        public int Integer6 { get; set; }

        /// <summary>
        /// Procedure the image's key down runs
        /// </summary>
        public int Integer64 { get; set; }

        /// <summary>
        /// Visibility
        /// </summary>
        public bool? BooleanValue { get; set; }
        #endregion

    }
}
