namespace Folio.Win
{
    /// <summary>The enabled/visible option codes of the draw lines (integer6, integer7).</summary>
    public enum ControlState
    {
        Disabled = 20,
        Enabled = 21,
    }

    /// <summary>The yes/no option codes of the modify lines (integer3 of "Tab Stop", "ReadOnly" ...).</summary>
    public enum newOption
    {
        False = 20,
        True = 21,
    }

    /// <summary>Command ids of the definition lines (ProcedureID -1) that objects are looked up under.</summary>
    public enum CommandTypes
    {
        /// <summary>The line that draws a parent (panel) object.</summary>
        Draw = 6003,
    }

    /// <summary>The command ids named by their number, for the same lookups.</summary>
    public enum DrawCommands
    {
        Draw_6003 = 6003,
        Draw_6004 = 6004,
        Draw_6013 = 6013,
        Draw_7004 = 7004,
        Draw_7005 = 7005,
        Draw_7006 = 7006,
        Draw_8001 = 8001,
        Draw_9123 = 9123,
    }

    /// <summary>
    /// The command ids (CommandID) of the lines that run a handler, named after it; each sits
    /// beside the numbers of its kin. README "How an app's lines run" tells which field carries
    /// which argument.
    /// </summary>
    public static class CommandCodes
    {
        // Queries (beside the query declarations 1112..1134).
        public const int ExecuteQueryProcedure = 1118;

        // Desktop and coding fills (beside the dictionary declaration 1235).
        public const int fillFMSelectFolder = 1236;
        public const int fillCodingNameDictionary = 1237;
        public const int fillDesktopIconDictionary = 1238;

        // Apps (beside 3010, which opens an app inside this one).
        public const int launchApp = 3011;
        public const int restartApp = 3012;
        public const int reloadWholeApp = 3013;
        public const int addToPublishAppFromProcedureLine2 = 3014;

        // Draw and modify (beside the draw lines 6001..6024 and the rich text box 6074).
        public const int drawScrollBar = 6023;
        public const int drawModifyRichTextBox = 6075;

        // The app itself (beside the app event line 6041).
        public const int AppBackgroundColor = 6042;
        public const int AppBackgroundImage = 6043;
        public const int setFormActiveControl = 6044;

        // Variables (beside the declarations 7001..7007): assignment, math, IF/ELSE, functions.
        public const int setVariable = 7008;
        public const int joinStrings = 7009;
        public const int mathOperation_integer = 7010;
        public const int setFloatMathOperation2 = 7011;
        public const int setMathOperationBoolean = 7012;
        public const int logicOperation = 7020;
        public const int logicOperationElse = 7021;
        public const int functions_String = 7030;
        public const int functions_Integer = 7031;
        public const int functions_Double = 7032;
        public const int functions_Boolean = 7033;
        public const int functions_Datetime = 7034;

        // Documents (beside the PDF lines 9004, 9006, 9007).
        public const int drawPDF2 = 9005;
        public const int endDocument = 9008;
        public const int drawPNG = 9010;
        public const int exportFile = 9011;
        public const int exportFileStream = 9012;

        // Browser and web search (beside the browser lines 9889, 9899).
        public const int DrawModifyWebBrowserAsync = 9890;
        public const int searchNewItem = 9891;
        public const int searchNewWebsite = 9892;

        // Outside services (beside the service-app line 9995).
        public const int sendTempPasswordEmail = 9990;
        public const int sendResetTempPasswordEmail = 9991;
        public const int sendNewDomainRequestEmail = 9992;
        public const int GetChatMessages = 9996;
        public const int ChargeCreditCard_Run = 9997;
    }

    /// <summary>The text box type code (integer5 of the rich text box draw line).</summary>
    public enum TextBoxTypes
    {
        /// <summary>A box that always sits on the app canvas, whatever parent it names.</summary>
        StaticText = 1,
    }

    /// <summary>The property names of the modify lines.</summary>
    public static class ModifyVariables
    {
        public const string Top = "Top";
        public const string Left = "Left";
        public const string Height = "Height";
        public const string Width = "Width";
        public const string Visibility = "Visibility";
        public const string Enable = "Enable";
        public const string Parent = "Parent";
    }
}
