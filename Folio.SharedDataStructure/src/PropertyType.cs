namespace Folio.SharedDataStructure.Enums
{
    public static class PropertyType
    {
        /// <summary>Name of a property code, as SharedLogics.ControlPropoties gives it (101 "Left" ...).</summary>
        public static string PropertyType_String(int propertyId) => SharedLogics.ControlPropoties(propertyId).property;
    }
}
