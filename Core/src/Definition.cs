namespace Types
{
    /// <summary>
    /// Where a 6041 event line keeps the value it watches (BaseCore.EventHandlers.cs): in the integer
    /// variable of the object whose ID the line holds (651), or in the app variable it names (652).
    /// </summary>
    public static class Definition
    {
        public enum mlCommandTarget
        {
            mlTargetObject = 651,
            mlTargetAppVariable = 652
        }
    }
}
