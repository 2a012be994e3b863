/*
 * Resolves runtime values for an app's procedures: reading one property of a drawn control, and
 * producing date and time strings. functions_Datetime dispatches on a function ID, and its "Get
 * Property" case passes its numeric and string arguments straight to PropertyMethod.
 * PropertyMethod picks a control list by type code, finds the control whose Tag matches the
 * resolved name within the published app, and reads the requested property. Both methods read
 * shared static state keyed by SharedDataStructures.publishedApID, such as procedure lines, app
 * variables and component records, so that ID must be set before either is called. An unknown
 * function ID or property name leaves the result null.
 */
using Folio.SharedDataStructure;
using static Folio.Win.DrawControls;
using Folio.Win.CustomControls;
using CustomCombobox;
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using static Folio.SharedDataStructure.SharedDataStructures;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        #region PropertyCalc
        /// <summary>
        /// Returns the requested property of one published-app control, as an object that is either
        /// a string or whatever the control's selected item is. It returns null when no control
        /// matches, unless the property is "Selected Index", which reads component records instead
        /// of the control.
        /// </summary>
        public object PropertyMethod(double double1, double double2, double double3, string string1)
        {
            //double1 == PropertyType
            //double2 == PropertyID
            //double3 == ObjectID
            //string1 == selectedControlName

            object returnValue = null;
            // The property name comes only from the property ID. The result is compared below
            // against literal names such as "Text" and "Top", so a name that matches none of them
            // returns null.
            string property = SharedLogics.ControlPropoties(Convert.ToInt32(double2), 0, 0).property;

           
            string selectedControlName = string1;

            // A positive object ID takes priority over the passed control name. If the lookup
            // finds nothing, string1 is kept as the name.
            if (double3 > 0)
            {
                string? nn = SharedLogics.getComponentsNameBy_ObjectID(Convert.ToInt32(double3), 0, null, Convert.ToInt32(double1));
                if (nn != null)
                {
                    selectedControlName = nn;
                }
            }
            Control? control = null;

            // The combobox (301) and panel (306) lists are indexed by app ID first, while the
            // others are flat lists. Every branch still filters on AccessibleName equal to the
            // published app ID, so a control with the same Tag in another app is never returned.
            switch (double1)
            {
                case 301:
                    control = DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID].FirstOrDefault(x =>
                    x.Tag.ToString() == selectedControlName && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                    break;
                case 303:
                    control = DrawLabelAppProcedureListBox.FirstOrDefault(x =>
                    x.Tag.ToString() == selectedControlName && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                    break;
                case 304:
                    control = DrawListboxAppProcedureListBox.FirstOrDefault(x =>
                     x.Tag.ToString() == selectedControlName && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                    break;
                case 306:
                    control = DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].FirstOrDefault(x =>
                     x.Tag.ToString() == selectedControlName && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                    break;
                case 309:
                    control = DrawTextboxAppProcedureListBox.FirstOrDefault(x =>
                    x.Tag.ToString() == selectedControlName && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                    break;
                case 311:
                    control = DrawImageListboxAppProcedureListBox.FirstOrDefault(x =>
                    x.Tag.ToString() == selectedControlName && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID);
                    break;
            }

            // The generic control.Text is assigned first, and the type-specific checks below
            // overwrite it. For a 304 control the result becomes its SelectedItem rather than its
            // Text, so these checks must stay after the generic assignment.
            if (property == "Text")
            {
                if (control != null)
                {
                    returnValue = control.Text;
                }
                if (double1 == 304 && control != null)
                {
                    CustomBitmapListbox cc = (CustomBitmapListbox)control;
                    returnValue = cc.SelectedItem;
                }
                if (double1 == 301 && control != null)
                {
                    CustomCombobox1 cc = (CustomCombobox1)control;
                    returnValue = cc.ComboboxText;
                }

                if (double1 == 309 && control != null)
                {
                    CustomBitmapTextbox cc = (CustomBitmapTextbox)control;
                    returnValue = cc.transparentTextBox1.Text;
                }
            }
            else if (property == "Top")
            {
                // Geometry values are returned as strings rather than ints, so callers receive the
                // same kind of value as from the Text branch.
                if (control != null)
                {
                    returnValue = control.Top.ToString();
                }
            }
            else if (property == "Left")
            {
                if (control != null)
                {
                    returnValue = control.Left.ToString();
                }
            }
            else if (property == "Width")
            {
                if (control != null)
                {
                    returnValue = control.Width.ToString();
                }
            }
            else if (property == "Height")
            {
                if (control != null)
                {
                    returnValue = control.Height.ToString();
                }
            }
            else if (property == "Selected Index")
            {
                // The type code is mapped to the ComponentType text stored in AppComponentsList.
                // The stored Integer1 is returned as a string, and the null-conditional makes the
                // result null when no component record matches the name, type and app.
                string? ComponentType = null;

                switch (double1)
                {
                    case 301:
                        ComponentType = "Combobox";
                        break;
                    case 311:
                        ComponentType = "ImageListbox";
                        break;
                    case 303:
                        ComponentType = "";
                        break;
                    case 304:
                        ComponentType = "Listbox";
                        break;
                    case 306:
                        ComponentType = "";
                        break;
                    case 309:
                        ComponentType = "";
                        break;
                }

                returnValue = SharedDataStructures.AppComponentsList.FirstOrDefault(x =>
                    x.ComponentName == selectedControlName && x.ComponentType == ComponentType
                    && x.AppID == SharedDataStructures.publishedApID)?.Integer1.ToString();
            }
            else if (property == "Drag Item Index" && double1 == 311 && control != null)
            {
                CustomImageListBox cc = (CustomImageListBox)control;
                returnValue = cc.SelectedItem;
            }

            return returnValue;
        }
        #endregion
       
        #region Date/Time...
        /// <summary>
        /// Dispatches a Date/Time function by ID and returns its result as a string, or null for an
        /// unhandled ID. Each case reads only the arguments it needs.
        /// </summary>
        public string? functions_Datetime(int functionID, int inputValue, int calledProcedureID, string newObjectNameResolved,
          double double1, double double2, double double3, double double4,
          string string1, string string2, string string3, string string4, string string5)
        {
            string? returnValue = null;
            switch (functionID)//Date/Time
            {
                case 1: // "Get NIST Date/Time":"Returns the current date and time from the National Institute of Standards and Technology (NIST)."
                    returnValue = SharedLogics.GetNistTime1();
                    break;
                case 3: // Builds a date from the year, month and day variables
                    int year = 0;
                    int month = 0;
                    int day = 0;
                    // Each date part takes two lookups. First, the global procedure line
                    // (ProcedureID -1, CommandID 7004) whose ObjectID equals the argument gives a
                    // variable name. Second, that variable's IntegerValue in the published app is
                    // used. A part whose argument is 0 or less stays 0.
                    if (double1 > 0)
                    {
                        string variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double1).objectNameResolved;
                        year = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName
                        && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    if (double2 > 0)
                    {
                        string variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double2).objectNameResolved;
                        month = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName
                        && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    if (double3 > 0)
                    {
                        string variableName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double3).objectNameResolved;
                        day = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == variableName
                        && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                    }
                    // DateTime requires a year of at least 1 and a valid month and day, so any
                    // part left at 0 makes this constructor throw. For example, 2024, 2, 30 also
                    // throws because February has no day 30.
                    DateTime date = new DateTime(year, month, day);
                    // The built date is returned without a time part, as a four-digit year, month
                    // and day separated by dashes.
                    returnValue = date.ToString("yyyy-MM-dd");
                    break;

                case 6:
                    // string3 and string2 are passed to the query reader in that order, which is
                    // the reverse of their numbering.
                    returnValue = SharedLogics.getExecutedQueryReaderValue(string3, string2);
                    break;
                case 7://"Current Datetime by UTC"	
                    returnValue = Time.UTC().ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case 8://"Get NIST Date/Time2":"Returns the current date and time from the National Institute of Standards and Technology (NIST)."
                    // Opens a TCP connection to the daytime service (Time:DaytimeServer) on port 13 and reads
                    // until the server closes the stream.
                    TcpClient client = new TcpClient(Program.AppSettings["Time:DaytimeServer"], 13);
                    using (var streamReader = new StreamReader(client.GetStream()))
                    {
                        var res1 = streamReader.ReadToEnd();
                        // The 17 characters taken from index 7 must exactly match "yy-MM-dd
                        // HH:mm:ss"; otherwise ParseExact throws. Because AssumeUniversal is given
                        // without AdjustToUniversal, the parsed UTC value is converted to local
                        // time. The string returned is therefore local time, in the same layout as
                        // case 9.
                        var utcDateTimeString = res1.Substring(7, 17);
                        returnValue = DateTime.ParseExact(utcDateTimeString, "yy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal).ToString("yyyy-MM-dd HH:mm:ss");

                    }
                    break;
                case 9://"Current Datetime by Local"	
                    returnValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    break;
                case 91: //"Date From QueryString2": "Returns the date value of the ObjectName as a string data."
                    // When double1 is positive, string1 is replaced by the name resolved from the
                    // global procedure line with CommandID 1117.
                    if (double1 > 0)
                    {
                        string1 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 1117 && x.ObjectID == double1).objectNameResolved;
                    }
                    // A non-empty string3 takes precedence over the resolved string1 as the first
                    // argument to the query reader.
                    if (string3 == null || string3 == "")
                    {
                        returnValue = SharedLogics.getExecutedQueryReaderValue(string1, string2);
                    }
                    else 
                    {
                        returnValue = SharedLogics.getExecutedQueryReaderValue(string3, string2);
                    }
                    break;
                case 61://"Date From Variable":	"Returns the date value of the ObjectName as a string data."
                    // The name comes from the global procedure line with CommandID 7005 and this
                    // object ID. That variable's StringValue is then used as the candidate date.
                    string stringValue = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == double1).objectNameResolved;
                    stringValue = AppVariablesList.FirstOrDefault(x => x.VariableName == stringValue
                    && x.AppID == publishedApID).StringValue;
                    // The variable's text is returned unchanged, and only if Helper accepts it as
                    // a date; it is not reformatted.
                    if (Helper.IsValidDateFormat(stringValue))
                    {
                        returnValue = stringValue;
                    }
                    else
                    {
                        returnValue = null;
                    }
                    break;
                case 62://"Date From Variable Name":	"Returns the date value of the Global Variable name as a string data."
                    // stringValue was declared in case 61; switch sections share one scope, so it
                    // is reused here. The name comes directly from string2, and only variables
                    // with VariableTypeInteger 2 are considered.
                    stringValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string2
                    && x.AppID == publishedApID && x.VariableTypeInteger == 2).StringValue;
                    if (Helper.IsValidDateFormat(stringValue))
                    {
                        returnValue = stringValue;
                    }
                    else
                    {
                        returnValue = null;
                    }
                    break;

                case 88: // "Get Property"
                    // Convert.ToString turns the property result into a string; this includes the
                    // combobox and listbox selected items. For a null result, Convert.ToString
                    // returns an empty string rather than null.
                    returnValue = Convert.ToString(PropertyMethod(double1, double2, double3, string1));
                    break;
            }
            return returnValue;
        }
        #endregion
    }
}
