/*
 * Copies the integer value of a named app variable into stored geometry. Components named
 * Rectangle_Width, Rectangle_Height, Rectangle_LocationX or Rectangle_LocationY take it into
 * Double1 to Double4 of the same-named component in the application. Types Width, Height, Left and
 * Top put it into NumericValue to NumericValue4 of the procedure line with ProcedureID -1,
 * CommandID 7006 and ObjectID parentId. Command 7006 must be handled first, because it sets both
 * Type and parentId for those later checks.
 */
#nullable disable
using Folio.SharedDataStructure;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Data.Common;
using System;

using Folio.SharedDataStructure.Enums;
using System.Windows.Forms;
namespace Folio.Win
{
    public partial class ModifyControls
    {
        public async void changeControls(int commandId, int objectId, string MapName, int applicationId, string componentName, string value)
        {
            // Stays 0 unless command 7006 resolves it, so the Width/Height/Left/Top branches
            // otherwise look up a 7006 line whose ObjectID is 0.
            int parentId = 0;
            // Type starts as the raw value, so the Width/Height/Left/Top checks below compare the
            // variable name itself unless command 7006 replaces it with a property name.
            string Type = value;
            if (commandId == 7006)//Update Signal Component property (Actual Component not design)
            {
                // Looks the variable up under publishedApID rather than applicationId, with
                // VariableTypeInteger 5, and takes its integer value as the object id of the 7006
                // line.
                int a = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == Type && x.VariableTypeInteger == 5 && x.AppID == SharedDataStructures.publishedApID).IntegerValue;
                int b = SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == a).PropertyID;
                // Turns that line's PropertyID into the property name that the
                // Width/Height/Left/Top checks compare against.
                Type = PropertyType.PropertyType_String(b);
                // The match must have ObjectID == a, so parentId ends up equal to a; for example,
                // a = 12 gives parentId = 12.
                parentId = SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == a).ObjectID;
            }
            // The four component checks are separate ifs, but componentName can equal only one of
            // them, so at most one field is written per call.
            if (componentName == "Rectangle_Width")
            {
                int propertyValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                // The component is found by the exact name "Rectangle_Width"; for example, a
                // variable holding 120 sets Double1 to 120.
                SharedDataStructures.AppComponentsList.Find(x => x.ComponentName == componentName && x.AppID == applicationId).Double1 = propertyValue;
            }
            if (componentName == "Rectangle_Height")
            {
                int propertyValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                SharedDataStructures.AppComponentsList.Find(x => x.ComponentName == componentName && x.AppID == applicationId).Double2 = propertyValue;
            }
            if (componentName == "Rectangle_LocationX")
            {
                int propertyValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                SharedDataStructures.AppComponentsList.Find(x => x.ComponentName == componentName && x.AppID == applicationId).Double3 = propertyValue;
            }
            if (componentName == "Rectangle_LocationY")
            {
                int propertyValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                SharedDataStructures.AppComponentsList.Find(x => x.ComponentName == componentName && x.AppID == applicationId).Double4 = propertyValue;
            }
            if (commandId == 9123)
            {
                int comId = SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 9123 && x.ObjectID == objectId).ComponentID;
            }
            // Type can equal only one of these four names, so at most one NumericValue field
            // changes per call.
            if (Type == "Width")//forResizingControl
            {
                int ioValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                // Width goes to NumericValue, Height to NumericValue2, Left to NumericValue3 and
                // Top to NumericValue4, all on the same 7006 line.
                SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == parentId).NumericValue = ioValue;

            }
            if (Type == "Height")//forResizingControl
            {
                int ioValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == parentId).NumericValue2 = ioValue;

            }
            if (Type == "Left")//forResizingControl
            {
                int ioValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == parentId).NumericValue3 = ioValue;

            }
            if (Type == "Top")//forResizingControl
            {
                int ioValue = (int)SharedDataStructures.AppVariablesList.Find(x => x.VariableName == value && x.AppID == applicationId).IntegerValue;
                SharedDataStructures.Procedurelines.Find(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == parentId).NumericValue4 = ioValue;

            }

        }
    }
}
