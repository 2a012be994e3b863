/*
 * Turns a numeric function id into a string result for the procedure runtime, using the time,
 * generated keys, stored settings, app variables, Wikipedia and Bing lookups, AES and dictionary
 * helpers. Most cases find a variable in two steps: they pick the line of the published procedure
 * (ProcedurelinesDictionary[publishedApID]) whose ObjectID equals one of the double arguments,
 * then read the AppVariablesList entry whose VariableName equals that line's objectNameResolved.
 * Selectors in double1 or double2 pick the source: 661 and 651 mean that procedure-line lookup,
 * 662 means a lookup by the name in string3, and other values mean a literal or nothing. Any
 * exception is logged to Debug and reported by queueing the caller's exceptionID. The method then
 * returns whatever functReturn held.
 */
using Folio.SharedDataStructure;
using System.Diagnostics;
using System.Linq;

namespace Core
{
    public partial class BaseCore: BaseCoreCtlr
    {
        /// <summary>
        /// Switches on functionID and returns the case's string, or null when no case matches. The
        /// double and string arguments mean different things in each case: usually selectors,
        /// procedure-line ObjectIDs, variable names or literal text. exceptionID is used only when
        /// an exception is thrown.
        /// </summary>
        public override string functions_String(int functionID, int inputValue = 0,
            int calledProcedureID = 0,
            string newObjectNameResolved = null,
            double double1 = 0, double double2 = 0, double double3 = 0, double double4 = 0,
            string string1 = null, string string2 = null, string string3 = null, string string4 = null,
            string string5 = null,
            int exceptionID = 0)
        {
            // Starts as null so that an unknown functionID, an unmet condition, or an exception
            // thrown before any assignment all return null.
            string functReturn = null;

            try
            {
                // Case labels are not in numeric order, and several pairs do exactly the same
                // thing (41/641, 51/651, 52/652), so search by label when you change one.
                switch (functionID)
                {
                    case 1:
                        functReturn = SharedLogics.GetNistTime1();
                        break;
                    case 2:
                        // Uses the 24-hour "HH" pattern. At 15:04:09 UTC the result is
                        // "...15:04:09", not "03:04:09".
                        functReturn = Time.UTC().ToString("yyyy-MM-dd HH:mm:ss");
                        break;
                    case 3:
                        // Uses the same key helper that case 6 calls with a length taken from a
                        // variable or literal. Here the argument is fixed at 8.
                        functReturn = Helper.GetUniqueKey(8);
                        break;
                    case 4:
                        functReturn = SharedDataStructures.macAddress;
                        break;
                    case 5:
                        // If an entry matches, its IfTrayApp is true by the filter, so user_name
                        // is returned. If nothing matches, FirstOrDefault yields null, the member
                        // access throws, and the outer catch handles it.
                        if (SharedDataStructures.AppRegistryList.FirstOrDefault(c => c.IfTrayApp == true).IfTrayApp)
                            functReturn = SharedDataStructures.user_name;
                        else
                            functReturn = null;
                        break;
                    case 6:
                        {
                            // Stays 0 when double1 is neither 651 nor 51. The check below then
                            // leaves the result null, so no key is generated.
                            int keyLength = 0;
                            // 651 reads the length from an integer variable found through the
                            // procedure line with ObjectID double2. 51 takes double2 itself as the
                            // length, so double2 = 12 gives a 12-character request.
                            if (double1 == 651)
                            {
                                // Two-step lookup used throughout the method: the procedure line
                                // gives the variable's name, and the name gives the variable. A
                                // missing line or variable makes a member access on null throw,
                                // which sends control to the outer catch.
                                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                                keyLength = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(d => d.VariableName == VariableName_7004).IntegerValue);
                            }
                            else if (double1 == 51)
                                keyLength = Convert.ToInt32(double2);
                            // Zero or negative lengths, including a variable holding 0, leave
                            // functReturn null instead of calling the key helper.
                            if (keyLength > 0)
                                functReturn = Helper.GetUniqueKey(Convert.ToInt32(keyLength));
                            break;
                        }
                    case 11:
                        {
                            // The search text and the integer argument both default to null and 0.
                            // They are filled only when their selectors (double1 and double3)
                            // equal 661.
                            string string7001VariableName = null;
                            int intVar = 0;
                            // This 661 branch reads the search text as a string variable through
                            // procedure line double2.
                            if (double1 == 661)
                            {
                                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                                string7001VariableName = (SharedDataStructures.AppVariablesList.FirstOrDefault(e => e.VariableName == VariableName_7005).StringValue);
                            }
                            // This 661 branch reads an integer variable through procedure line
                            // double4 and passes it as the third argument of Wiki.WikiResult.
                            if (double3 == 661)
                            {
                                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double4).objectNameResolved;
                                intVar = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(a => a.VariableName == VariableName_7004).IntegerValue);
                            }
                            // wikiResultItems is a field shared with case 12. The request runs
                            // again only when nothing is cached or the cached searchContent
                            // differs from the new text. Reuse depends on the text alone, not on
                            // the "title"/"extract" mode or intVar, so after case 11 runs, case 12
                            // with the same text reads from the result case 11 fetched.
                            if (wikiResultItems == null || wikiResultItems.searchContent != string7001VariableName) wikiResultItems = Wiki.WikiResult(string7001VariableName, "title", intVar);
                            // The title is returned only when the string form of pageid is not
                            // empty. Otherwise the result is null.
                            if (!string.IsNullOrEmpty(wikiResultItems.pageid.ToString()))
                                functReturn = wikiResultItems.title;
                            else functReturn = null;
                            break;
                        }
                    case 12:
                        {
                            string string7001VariableName = null;
                            int intVar = 0;
                            if (double1 == 661)
                            {
                                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                                string7001VariableName = (SharedDataStructures.AppVariablesList.FirstOrDefault(e => e.VariableName == VariableName_7005).StringValue);
                            }
                            if (double3 == 661)
                            {
                                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double4).objectNameResolved;
                                intVar = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(a => a.VariableName == VariableName_7004).IntegerValue);
                            }
                            // This is the same cache test as case 11, but a fresh request asks for
                            // "extract". The extract field of the cached or new result is
                            // returned.
                            if (wikiResultItems == null || wikiResultItems.searchContent != string7001VariableName) wikiResultItems = Wiki.WikiResult(string7001VariableName, "extract", intVar);
                            if (!string.IsNullOrEmpty(wikiResultItems.pageid.ToString())) functReturn = wikiResultItems.extract;
                            else functReturn = null;
                            break;
                        }
                    case 13:
                        {
                            string VariableName_7004 = null;
                            if (double1 == 661)
                            {
                                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                                VariableName_7004 = (SharedDataStructures.AppVariablesList.FirstOrDefault(a => a.VariableName == VariableName_7005).StringValue);
                            }
                            // If double1 is not 661 the helper gets a null query. What it returns
                            // then depends on bingSearchForCompanyWebsite.
                            functReturn = bingSearchForCompanyWebsite(VariableName_7004);
                            break;
                        }
                    case 21:
                        {
                            string string7001Value = null;
                            // Reads the variable through procedure line double2 without checking a
                            // selector, unlike the neighbouring cases.
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                            string7001Value = (SharedDataStructures.AppVariablesList.FirstOrDefault(b => b.VariableName == VariableName_7005).StringValue);
                            // The text is parsed only after Helper.IsValidDateFormat accepts it.
                            // The result is then normalised to "yyyy-MM-dd", with any time part
                            // dropped.
                            if (Helper.IsValidDateFormat(string7001Value)) functReturn = DateTime.Parse(string7001Value).ToString("yyyy-MM-dd");
                            else functReturn = null;
                            break;
                        }
                    case 22:
                        {
                            // Does the same work as case 21, with the two lookups written as a
                            // single nested expression.
                            string string7001Value = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(p => p.ObjectID == double2).objectNameResolved).StringValue;
                            if (Helper.IsValidDateFormat(string7001Value)) functReturn = DateTime.Parse(string7001Value).ToString("yyyy-MM-dd");
                            else functReturn = null;
                            break;
                        }
                    case 23:
                        {
                            // The null-conditional returns null when no tray-app entry exists, so
                            // a missing entry gives a null result instead of an exception.
                            var TemplateAppData = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.IfTrayApp == true)?.TemplateAppData;
                            if (TemplateAppData == null) { functReturn = null; break; }
                            // double1 = 1 returns TempleteAppString3. Any other value, including
                            // 0, returns TempleteAppName.
                            if (double1 == 1)
                                functReturn = TemplateAppData.TempleteAppString3;
                            else
                                functReturn = TemplateAppData.TempleteAppName;
                            break;
                        }
                    case 24:
                        // 661 reads a string variable by the procedure-line id in double3 and 662 reads
                        // it by the name in string3. Otherwise string2 is taken as the literal hex text.
                        if (double2 == 661)
                        {

                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                        }
                        else if (double2 == 662)
                        {
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                        }
                        else
                        {
                            functReturn = string2;
                        }
                        // Every branch goes through the conversion. A null or invalid hex text
                        // gives null, not an exception.
                        functReturn = ConvertHexToEmoji(functReturn);
                        break;
                    case 26:
                        {
                            // -1 is the starting value, so a double1 other than 651 fails the
                            // positive check below and returns null.
                            int webViewFrameId = -1;
                            if (double1 == 651)
                            {
                                string VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                                webViewFrameId = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7004).IntegerValue);
                            }
                            // The integer is used as a single UTF-16 code unit. For example 65
                            // becomes "A". Values above 65535 wrap when cast to char.
                            if (webViewFrameId > 0)                              
                                functReturn = ((char)webViewFrameId).ToString();
                            else
                                functReturn = null;
                            break;
                        }
                    case 32:
                        {
                            // Looks up the variable directly by the name in string3. Valid
                            // date-times are normalised to "yyyy-MM-dd HH:mm:ss.fff", with 24-hour
                            // time and milliseconds.
                            string dateTimeAppVariable = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                            if (Helper.IsValidDateTime(dateTimeAppVariable))
                                functReturn = DateTime.Parse(dateTimeAppVariable).ToString("yyyy-MM-dd HH:mm:ss.fff");
                            else
                                functReturn = null;
                        }
                        break;
                    case 72:
                        {
                            // This is the time-only version of case 32. The text must pass
                            // Helper.IsValidTimeFormat, and it is rendered as "HH:mm:ss.fff".
                            string timeAppVariable = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                            if (Helper.IsValidTimeFormat(timeAppVariable))
                                functReturn = DateTime.Parse(timeAppVariable).ToString("HH:mm:ss.fff");
                            else
                                functReturn = null;
                        }
                        break;
                    case 70:
                        {
                            // "hh" is the 12-hour hour with no AM/PM marker. After the round trip,
                            // times after noon parse as morning hours, so case 74 formats with
                            // "HH". Year, day, month, minute, second and millisecond are
                            // unaffected.
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // Only the year of the reparsed value is used, so the 12-hour round
                            // trip described above does not affect it.
                            functReturn = (currentDateTime2.Year).ToString();
                        }
                        break;
                    case 71:
                        {
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // On an integer, the "00.##" pattern zero-pads to two digits with no
                            // decimals, so day 5 gives "05" and day 23 gives "23".
                            functReturn = (currentDateTime2.Day).ToString("00.##");
                        }
                        break;
                    case 73:
                        {
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // Month uses the same two-digit padding: March gives "03".
                            functReturn = (currentDateTime2.Month).ToString("00.##");
                        }
                        break;

                    case 74:
                        {
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // Formatting and parsing with "HH" keeps afternoon hours intact, so
                            // 15:07 gives "15" and 00:30 gives "00".
                            functReturn = (currentDateTime2.Hour).ToString("00.##");
                        }
                        break;
                    case 75:
                        {
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // Minute is padded to two digits, so minute 7 gives "07".
                            functReturn = (currentDateTime2.Minute).ToString("00.##");
                        }
                        break;

                    case 76:
                        {
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // Second is padded to two digits in the same way.
                            functReturn = (currentDateTime2.Second).ToString("00.##");
                        }
                        break;
                    case 77:
                        {
                            string currentDateTime = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff");
                            DateTime currentDateTime2 = DateTime.Parse(currentDateTime);
                            // Milliseconds are not padded: 7 ms gives "7", not "007".
                            functReturn = (currentDateTime2.Millisecond).ToString();
                        }
                        break;




                    case 30: // String in StringVariable (string2)
                        // A null or empty string2 leaves the result null, so the AES helper is
                        // never called with empty input.
                        if (!(string2 == null || string2 == ""))
                            functReturn = NewAES.Instance.EncryptString_AES(string2);
                        break;
                    case 40:
                        // The ?.ToString() + "" ending turns a null from the helper into an empty
                        // string. The same pattern appears in cases 81 to 84.
                        functReturn = EncryptString_Function(double1, double2, double3, string2, string3)?.ToString() + "";
                        break;

                    case 41:
                        {
                            // Reads DoubleValue through procedure line double2 and formats it with
                            // the default ToString. The decimal separator therefore follows the
                            // current culture.
                            string doublevariblename_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == doublevariblename_7006).DoubleValue).ToString();
                        }
                        break;
                    // Identical to case 41.
                    case 641:
                        {
                            string doublevariblename_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == doublevariblename_7006).DoubleValue).ToString();

                        }
                        break;
                    case 42:
                        // Looks up by the name in string3, not through a procedure line, and
                        // returns IntegerValue. Case 642 is the DoubleValue version of the same
                        // lookup.
                        functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).IntegerValue).ToString();
                        break;
                    case 642:
                        functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).DoubleValue).ToString();
                        break;

                    case 43:
                        // 661 reads the cipher text by procedure-line id double4 (double3 names the
                        // key) and 662 reads it by the name in string3. Any other value leaves it
                        // null before decryption.
                        if (double2 == 661) //string variable
                        {
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double4).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                        }
                        else if (double2 == 662) //direct string variable
                        {
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                        }

                        // A positive double1 means a key text is read from the string variable at
                        // procedure line double3 and passed to the two-argument overload.
                        // Otherwise the one-argument overload is used.
                        if (double1 > 0)
                        {
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                            string string7007 = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            functReturn = NewAES.Instance.DecryptString_AES(functReturn, string7007);
                        }
                        else
                            functReturn = NewAES.Instance.DecryptString_AES(functReturn);
                        break;

                    case 44:
                        if (double2 == 661) //string variable
                        {
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double4).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                        }
                        else if (double2 == 662) //direct string variable
                        {
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                        }

                        // Case 44 mirrors case 43 with encryption: the same sources for the text
                        // (double2, double4, string3) and the same key choice through double1 and
                        // double3.
                        if (double1 > 0)
                        {
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                            string string7007 = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            functReturn = NewAES.Instance.EncryptString_AES(functReturn, string7007);
                        }
                        else
                            functReturn = NewAES.Instance.EncryptString_AES(functReturn);
                        break;

                    case 51:
                        {
                            // Returns IntegerValue as text. Cases 51 and 651 are identical and
                            // both use procedure line double2.
                            string intvariblename_7008 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == intvariblename_7008).IntegerValue).ToString();
                        }
                        break;
                    case 651:
                        {
                            string intvariblename_7008 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == intvariblename_7008).IntegerValue).ToString();
                        }
                        break;
                    case 661:
                        {
                            // Returns the StringValue as it is, or null if the variable holds
                            // none.
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double2).objectNameResolved;
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                        }
                        break;
                    case 52:
                        {
                            // Cases 52 and 652 are identical, and both read IntegerValue by the
                            // name in string3, like case 42.
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).IntegerValue).ToString();
                        }
                        break;
                    case 652:
                        {
                            functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).IntegerValue).ToString();
                        }
                        break;

                    case 81:
                        // Cases 81 to 84 pass the same five arguments to the dictionary helpers.
                        // They differ only in which helper answers: key to value, value to key, or
                        // index to key or value.
                        functReturn = getValueFromKey(double1, double2, double3, string2, string3)?.ToString() + "";
                        break;
                    case 82:
                        functReturn = getKeyFromValue(double1, double2, double3, string2, string3)?.ToString() + "";
                        break;
                    case 83:
                        functReturn = getKeyFromIndex(double1, double2, double3, string2, string3)?.ToString() + "";
                        break;
                    case 84:
                        functReturn = getValueFromIndex(double1, double2, double3, string2, string3)?.ToString() + "";
                        break;
                    case 88:
                        // Convert.ToString formats whatever PropertyMethod returns, given double1
                        // to double3 and string1.
                        functReturn = Convert.ToString(PropertyMethod(double1, double2, double3, string1));
                        break;
                    case 91:
                        // A positive double1 replaces the caller's string1 with the object name
                        // resolved from that procedure line before the query reader is asked for
                        // the value.
                        if (double1 > 0)
                            string1 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double1).objectNameResolved;
                        functReturn = SharedLogics.getExecutedQueryReaderValue(string1, string2);
                        break;
                    case 100:
                        // Returns the string form of WindowsAppVersion.
                        functReturn = WindowsAppVersion.ToString();
                        break;
                    case 101:
                        // Returns the newDesignObject_ObjectName field as it is.
                        functReturn = newDesignObject_ObjectName;
                        break;
                    case 452:
                        {
                            try
                            {
                                // The inner catch turns a failure while reading ipAddress into
                                // null, so it does not reach the outer catch and does not queue
                                // exceptionID.
                                functReturn = ipAddress;
                            }
                            catch
                            {
                                functReturn = null;
                            }
                        }
                        break;
                    case 466:
                        // With 661, string3 is overwritten by the variable at procedure line
                        // double3. Otherwise string3 is used as the literal text.
                        if (double2 == 661)
                        {
                            string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                            string3 = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                        }
                        // A null string3 makes Trim throw, which leads to the outer catch and a
                        // null result.
                        functReturn = string3.Trim();
                        break;

                    case 469:
                        {
                            if (double2 == 661)
                            {
                                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                                functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            }
                            else if (double2 == 662)
                            {
                                functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                            }
                            // If double2 is neither 661 nor 662, functReturn is still null here,
                            // so Replace throws and the outer catch runs. The same holds for
                            // ToUpper and ToLower below. Replace also throws when string1 is null
                            // or empty; in that case the unreplaced text already stored in
                            // functReturn is returned.
                            functReturn = functReturn.Replace(string1, string2);
                        }
                        break;
                    case 470:
                        {
                            if (double2 == 661)
                            {
                                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                                functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            }
                            else if (double2 == 662)
                            {
                                functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                            }
                            // ToUpper uses the current culture's casing rules.
                            functReturn = functReturn.ToUpper();
                        }
                        break;
                    case 471:
                        {
                            if (double2 == 661)
                            {
                                string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ObjectID == double3).objectNameResolved;
                                functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005).StringValue);
                            }
                            else if (double2 == 662)
                            {
                                functReturn = (SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == string3).StringValue);
                            }
                            // ToLower also uses the current culture, the counterpart of case 470.
                            functReturn = functReturn.ToLower();
                        }
                        break;
                }
            }
            catch(Exception ex99)
            {
                // Any exception from the cases above, including a null returned by a
                // FirstOrDefault lookup, ends here and is written only to the debug output.
                Debug.WriteLine(ex99);
                // Reports the failure by queueing the caller-supplied exceptionID. With the
                // default of 0, that 0 is queued.
                queueProcedureLines2(exceptionID, 0);
            }
            // After an exception this returns whatever functReturn held before the throw: usually
            // null, but for example the fetched text in case 469.
            return functReturn;

            // Local helper for case 24. It reads the text as base-16 and returns the character
            // string for that code point.
            string ConvertHexToEmoji(string hex)
            {
                // Null or empty input returns null before any parsing.
                if (string.IsNullOrEmpty(hex))
                    return null;
                try
                {
                    // "41" parses to 65 and returns "A". A code point above U+FFFF returns a
                    // two-character surrogate pair. Text that is not hex, or a value outside the
                    // Unicode range or in the surrogate range, throws, and the catch returns null.
                    return char.ConvertFromUtf32(Convert.ToInt32(hex, 16));
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
