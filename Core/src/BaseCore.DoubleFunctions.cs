/*
 * Computes a numeric value chosen by a function ID and returns it as a double, with 0 when no case
 * matches or a lookup yields nothing. The cases read form or panel sizes, integer values from
 * SharedDataStructures.AppVariablesList, results of getValueFromKey, getKeyFromValue and
 * PropertyMethod, or a query reader value. Before the switch runs, three double1 codes replace
 * string1 through a two-step variable lookup. Any exception is written to debug output and passed
 * on to queueProcedureLines2 with exceptionID.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;

namespace  Core
{

	public partial class BaseCore : BaseCoreCtlr
	{
        #region Functions_Double functions
        /// <summary>
        /// exceptionID does double duty: it is the ObjectID used to find variables and procedure
        /// lines, and the ID passed to queueProcedureLines2 when anything fails.
        /// </summary>
        public double functions_Double(int functionID, double inputValue1, double double1, double double2, double double3, string string1, string string2, string string3, string string4, string string5, int exceptionID)//*080*/
        {
            string string1Resolved = string1;
            double double1Resolved = double1;
            double returnedValue = 0;
            
            try
            {  
                // For these three double1 codes, string1 is replaced. The local variable whose
                // ObjectID is exceptionID holds an ID as text, and the non-local variable with
                // that ObjectID supplies the new string. For example, a local StringValue of "15"
                // selects the global variable with ObjectID 15. If either lookup finds nothing,
                // reading StringValue on null throws, and control goes to the catch.
                if (double1Resolved == 622 || double1Resolved == 632 || double1Resolved == 672)
                {
                   string1Resolved = SharedDataStructures.AppVariablesList.FirstOrDefault(item => item.ObjectID == Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(item => item.ObjectID == exceptionID && item.localVariable).StringValue) && !item.localVariable).StringValue;
                }
                switch (functionID)
                {
                    case 1://general width
                        returnedValue = Form.ClientSize.Width;
                        break;
                    case 2://general height
                        returnedValue = Form.ClientSize.Height;
                        break;
                    case 3://available width
                        // When ifCoding is 1, the single NewPanel gives the size. Otherwise the
                        // first non-null NewPanel2 entry whose Tag matches publishedApID wins, and
                        // the width stays 0 if none matches.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            returnedValue = DrawControls.NewPanel.Size.Width;
                        }
                        else
                        {
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null)
                                {
                                    // A panel that is not visible still qualifies if it is marked
                                    // "DesktopAppPanel". A null Tag throws here and ends in the
                                    // catch.
                                    if (DrawControls.NewPanel2[i].Visible && DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                    {
                                        returnedValue = DrawControls.NewPanel2[i].Size.Width;
                                        break;
                                    }
                                    else if (DrawControls.NewPanel2[i].AccessibleDescription == "DesktopAppPanel" && DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                    {
                                        returnedValue = DrawControls.NewPanel2[i].Size.Width;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 4://available height
                        // Uses the same panel selection as the width case, but reads the height.
                        if (SharedDataStructures.ifCoding == 1)
                        {
                            returnedValue = DrawControls.NewPanel.Size.Height;
                        }
                        else
                        {
                            for (int i = 0; i < DrawControls.NewPanel2.Count; i++)
                            {
                                if (DrawControls.NewPanel2[i] != null)
                                {
                                    if ((DrawControls.NewPanel2[i]).Visible && DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                    {
                                        returnedValue = DrawControls.NewPanel2[i].Size.Height;
                                        break;
                                    }
                                    else if ((DrawControls.NewPanel2[i]).AccessibleDescription == "DesktopAppPanel" && DrawControls.NewPanel2[i].Tag.ToString() == SharedDataStructures.publishedApID.ToString())
                                    {
                                        returnedValue = DrawControls.NewPanel2[i].Size.Height;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 51://local variable value getup
                        {   
                            // The procedure line with ObjectID exceptionID in the published app's
                            // lines supplies the variable name, and the local variable with that
                            // name supplies the value. A missing app key or a missing match
                            // throws.
                            string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(item => item.ObjectID == exceptionID).objectNameResolved;

                            returnedValue = SharedDataStructures.AppVariablesList.FirstOrDefault(item => item.VariableName == VariableName_7004 && item.localVariable == true).IntegerValue;//new
                        }
                        break;
                    case 651:
                        {
                            // Same as case 51, except that the matching variable must be
                            // non-local.
                            string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(item => item.ObjectID == exceptionID).objectNameResolved;
                            returnedValue = SharedDataStructures.AppVariablesList.FirstOrDefault(item => item.VariableName == VariableName_7004 && item.localVariable == false).IntegerValue;//new
                            break;
                        }
                    case 52:
                        // Matches on ObjectID alone, so the first variable with that ID is used,
                        // whether local or not.
                        returnedValue = SharedDataStructures.AppVariablesList.FirstOrDefault(item => item.ObjectID == exceptionID).IntegerValue;//new
                        break;
                    case 81:
                        returnedValue = Convert.ToDouble(getValueFromKey(double1, double2, double3, string2, string3));
                        break;
                    case 82:
                        returnedValue = Convert.ToDouble( getKeyFromValue(double1, double2, double3, string2, string3));
                        break;
                    case 88:
                        // This is the case that consumes string1Resolved, so the line-26
                        // substitution matters here.
                        returnedValue = Convert.ToDouble(PropertyMethod(double1, double2, double3, string1Resolved));
                        break;
                    case 91://query value regards3
                        // A positive double1 replaces string1Resolved with the procedure line's
                        // resolved name, overriding any earlier substitution.
                        if (double1 > 0)
                        {
                             string1Resolved = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(item => item.ObjectID == exceptionID).objectNameResolved;
                        }
                        // A non-empty string3 takes priority over string1Resolved as the first
                        // argument to the reader lookup.
                        if (string3 == null || string3 == "")
                        {
                            string getValue = SharedLogics.getExecutedQueryReaderValue(string1Resolved, string2);
                            // A null or empty reader value leaves the result at 0 instead of
                            // failing in the conversion.
                            if (!string.IsNullOrEmpty(getValue))
                            {
                                returnedValue = Convert.ToDouble(getValue);
                            }
                            
                        }
                        else
                        {
                            string getValue = SharedLogics.getExecutedQueryReaderValue(string3, string2);
                            if (!string.IsNullOrEmpty(getValue))
                            {
                                returnedValue = Convert.ToDouble(getValue);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                // Each assignment to returnedValue is the last step of its path, so after an
                // exception the method returns 0.
                queueProcedureLines2(exceptionID, 0, 0);
            }

            return returnedValue;
        }
        #endregion Functions_Double
    }
}
