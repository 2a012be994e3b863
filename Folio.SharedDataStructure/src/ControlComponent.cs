namespace Folio.SharedDataStructure
{
    /// <summary>
    /// A control drawn by the project model (SharedDataStructures.DrawnControls): its name, type,
    /// app and parent, and the control itself.
    /// </summary>
    public class ControlComponent
    {
        public string ComponentName { get; set; }
        public string ComponentType { get; set; }
        public int AppID { get; set; }
        public string ParentAccessName { get; set; }
        public string ParentComponentName { get; set; }
        public object Component { get; set; }
        public double Double4 { get; set; }
    }
}
