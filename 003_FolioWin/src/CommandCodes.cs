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
