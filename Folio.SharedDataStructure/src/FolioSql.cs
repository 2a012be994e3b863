using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// Keeps the app variables and components of the running apps (SharedDataStructures.AppVariablesList
    /// and AppComponentsList) and runs statements on the client database.
    /// </summary>
    public static class FolioSql
    {
        /// <summary>
        /// Code of AppVariables.VariableTypeInteger for a data type name: Integer 1, String 2,
        /// Double 3, Boolean 5 (any letter case); 0 for other names.
        /// </summary>
        public static int VariableTypeCode(string dataType)
        {
            switch (dataType?.ToLower())
            {
                case "integer": case "int": return 1;
                case "string": return 2;
                case "double": return 3;
                case "boolean": case "bool": return 5;
                default: return 0;
            }
        }

        /// <summary>Puts value into the field of the variable that its type code reads.</summary>
        private static void setValue(AppVariables variable, int variableType, object value)
        {
            switch (variableType)
            {
                case 1: variable.IntegerValue = Convert.ToInt64(value); break;
                case 2: variable.StringValue = Convert.ToString(value); break;
                case 3: variable.DoubleValue = Convert.ToDouble(value); break;
                case 5: variable.BooleanValue = value == null ? (bool?)null : Convert.ToBoolean(value); break;
                default: variable.StringValue = Convert.ToString(value); break;
            }
        }

        /// <summary>
        /// Adds a variable of the app to AppVariablesList. dataType names its type ("Integer",
        /// "string", "double", "Boolean"), which decides the field value goes into.
        /// </summary>
        public static AppVariables AddToAppVariables<T>(int appID, string appType, int appVersion, string variableName, string dataType, T value, int userID, bool isNull = false)
        {
            var variable = new AppVariables
            {
                AppID = appID,
                AppType = appType,
                AppVersion = appVersion,
                VariableName = variableName,
                VariableNameResolved = variableName,
                VariableType = dataType,
                VariableTypeInteger = VariableTypeCode(dataType),
                CodingUserID = userID,
                CodingAppID = appID,
                IsNull = isNull,
            };
            setValue(variable, variable.VariableTypeInteger, value);
            SharedDataStructures.AppVariablesList.Add(variable);
            return variable;
        }

        /// <summary>
        /// Sets the value of the app's variables of that name and type code (1 Integer, 2 String,
        /// 3 Double, 5 Boolean). False when there is none.
        /// </summary>
        public static bool UpdateToAppVariable<T>(string variableName, T value, int appID, int variableType = 1, bool isNull = false)
        {
            var found = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableName && x.AppID == appID && x.VariableTypeInteger == variableType).ToList();
            foreach (var variable in found)
            {
                setValue(variable, variableType, value);
                variable.IsNull = isNull;
            }
            return found.Count > 0;
        }

        /// <summary>Runs a statement on the client database (opening the connection if needed); returns the rows changed.</summary>
        public static int ExecuteSqlStatement(SQLiteConnection connection, string statement)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            using (var command = new SQLiteCommand(statement, connection))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds a component of the app to AppComponentsList (a "Reader" keeps the rows of a query,
        /// a "Font", "Dictionary", "Rectangle" ... its values).
        /// </summary>
        public static AppComponents AddToComponents2(SQLiteConnection localConnection, int appID, string componentType, string componentName, int userID,
            int integer1, int integer2, int integer3, int integer4, int integer5, int objectID, int rowsNumber,
            string string1, string string2, string string3,
            double double1, double double2, double double3, double double4, double double5,
            string string4, int onClick, string string5, int onChange)
        {
            var component = new AppComponents
            {
                AppID = appID,
                ComponentType = componentType,
                ComponentName = componentName,
                ComponentNameResolved = componentName,
                CodingUserID = userID,
                Integer1 = integer1,
                Integer2 = integer2,
                Integer3 = integer3,
                Integer4 = integer4,
                Integer5 = integer5,
                ObjectID = objectID,
                rowsNumber = rowsNumber,
                String1 = string1,
                String2 = string2,
                String3 = string3,
                String4 = string4,
                String5 = string5,
                Double1 = double1,
                Double2 = double2,
                Double3 = double3,
                Double4 = double4,
                Double5 = double5,
                onClick = onClick,
                OnChange = onChange,
            };
            SharedDataStructures.AppComponentsList.Add(component);
            return component;
        }
    }
}
