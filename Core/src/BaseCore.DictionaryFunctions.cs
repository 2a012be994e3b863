/*
 * These methods turn a runtime variable or literal, chosen by the numeric code in double2, into a
 * value, and then either encrypt it or use it as a value, key or position in a shared dictionary.
 * Codes 652 and 662 read an integer or string variable named by string2. Codes 651, 661 and 641
 * first take a variable name from a procedure line with ProcedureID -1 and ObjectID double3. Code
 * 642 reads a double variable named by string2, and code 51 parses string2. Every lookup is
 * filtered by SharedDataStructures.publishedApID, so that ID and the shared lists must be loaded
 * before any call.
 */
using Folio.SharedDataStructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace Core
{
	public partial class BaseCore: BaseCoreCtlr
	{
		/// <summary>
		/// Resolves a variable's value as a string and returns its AES encryption. Code 61, and any
		/// code outside the case list, leaves variableValue null, so null is what gets encrypted.
		/// </summary>
		public string EncryptString_Function(double double1 = 0, double double2 = 0, double double3 = 0, string string2 = "", string string3 = "")
		{
			string variableValue = null;
			// Convert.ToInt32 rounds a double to the nearest even integer, but the branches below
			// compare the raw double. So 651.5 rounds to 652 and enters the case, matches no
			// branch, and encrypts null.
			switch (Convert.ToInt32(double2))
			{
				case 61:				
				case 652:
				case 662:
				case 651:
				case 661:
					// Code 652 reads the integer variable (VariableTypeInteger 1) named string2
					// and turns it into text. The first match is used, so a variable with that
					// name must exist.
					if(double2 == 652)
					{
						variableValue = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == string2 &&
												x.VariableTypeInteger == 1 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().IntegerValue.ToString();
					}
					else if(double2 == 662)
					{
						// Code 662 reads the string variable (VariableTypeInteger 2) named
						// string2.
						variableValue = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == string2 &&
												x.VariableTypeInteger == 2 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().StringValue;
					}
					else if (double2 == 651)
					{
						// Code 651 finds the variable indirectly. The procedure line with
						// CommandID 7004 and ObjectID double3 supplies the variable name, and the
						// integer variable with that name supplies the value.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 7004 &&
										x.ObjectID == double3
										 select x).FirstOrDefault().objectNameResolved;
						variableValue = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
												x.VariableTypeInteger == 1 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().IntegerValue.ToString();
					}
					else if (double2 == 661)
					{
						// Code 661 works like 651, but uses CommandID 7005 and a string variable.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
															  where x.ProcedureID == -1 &&
															 x.CommandID == 7005 &&
															 x.ObjectID == double3
															  select x).FirstOrDefault().objectNameResolved;
						variableValue = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
												x.VariableTypeInteger == 2 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().StringValue;
					}
					break;
			}
			// The result is whatever the shared NewAES instance produces for the chosen text.
			return NewAES.Instance.EncryptString_AES(variableValue);		
		}

		/// <summary>
		/// Reverse lookup: returns the key of the first entry whose value, as a string, equals the
		/// chosen value as a string. Because both sides go through ToString, an integer variable 5
		/// matches a stored string "5". If no entry matches, the default pair is returned, so the
		/// result is null.
		/// </summary>
		public object getKeyFromValue(double double1 = 0, double double2 = 0, double double3 = 0, string string2 = "", string string3 = "")
		{
			int dictionaryId;
			// A positive double1 names the dictionary through a procedure line with CommandID
			// 1235. Otherwise string3 is the dictionary's component name.
			if (double1 > 0)
			{
				string dictionaryName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 1235 &&
										x.ObjectID == double1
										 select x).FirstOrDefault().objectNameResolved;
				// The Dictionary component's Integer1 is the index into
				// SharedDataStructures.dictionaryList used below.
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
								   where x.ComponentName == dictionaryName &&
										   x.AppID == SharedDataStructures.publishedApID &&
										   x.ComponentType == "Dictionary"
								   select x).FirstOrDefault().Integer1;
			}
			else
			{
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
								where x.ComponentName == string3 &&
										x.AppID == SharedDataStructures.publishedApID &&
										x.ComponentType == "Dictionary"
								select x).FirstOrDefault().Integer1;
			}


			Object keyValue = null;
		
			// Only the listed codes do a lookup. Any other code returns null without touching the
			// dictionary.
			switch (Convert.ToInt32(double2))
			{
				case 61:
				case 652:
				case 662:
				case 651:
				case 661:
				case 641:
				case 642:

					Object valueData = null;
					if (double2 == 652)
					{
						valueData = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == string2 &&
												x.AppID == SharedDataStructures.publishedApID &&
												x.VariableTypeInteger == 1
										 select x).FirstOrDefault().IntegerValue;
					}
					else if (double2 == 662)
					{
						valueData = (from x in SharedDataStructures.AppVariablesList
									 where x.VariableName == string2 &&
											x.AppID == SharedDataStructures.publishedApID &&
											x.VariableTypeInteger == 2
									 select x).FirstOrDefault().StringValue;
					}
					else if (double2 == 642)
					{
						// Code 642 compares the double's text form, which depends on the current
						// culture. For example, 2.5 may be written "2.5" or "2,5".
						valueData = (from x in SharedDataStructures.AppVariablesList
									 where x.VariableName == string2 &&
											x.VariableTypeInteger == 3 &&
											x.AppID == SharedDataStructures.publishedApID
									 select x).FirstOrDefault().DoubleValue.ToString();
					}
					else if (double2 == 651)
					{
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 7004 &&
										x.ObjectID == double3
										 select x).FirstOrDefault().objectNameResolved;
						valueData = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
										 x.AppID == SharedDataStructures.publishedApID &&
										 x.VariableTypeInteger == 1 
										 select x).FirstOrDefault().IntegerValue;
					}
					else if (double2 == 661)
					{
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
															  where x.ProcedureID == -1 &&
															 x.CommandID == 7005 &&
															 x.ObjectID == double3
															  select x).FirstOrDefault().objectNameResolved;
						valueData = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
										 x.AppID == SharedDataStructures.publishedApID &&
										 x.VariableTypeInteger == 2
										 select x).FirstOrDefault().StringValue;
					}
					else if (double2 == 641)
					{
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
														 where x.ProcedureID == -1 &&
														x.CommandID == 7006 &&
														x.ObjectID == double3
															  select x).FirstOrDefault().objectNameResolved;
						// Code 641 rounds the double variable to an integer before comparing: 2.5
						// becomes 2 and 3.5 becomes 4, so only a stored value that prints as that
						// integer matches.
						valueData =
					Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
												 where x.VariableName == defaultIntegerProcedureName &&
											x.VariableTypeInteger == 3 &&
											x.AppID == SharedDataStructures.publishedApID													 select x).FirstOrDefault().DoubleValue);
					}

					// The result of SharedLogics.CastDict is copied into a new Dictionary<object,
					// object>. The search below runs over this copy.
					Dictionary<object, object> d = ( 
						SharedLogics.CastDict(SharedDataStructures.dictionaryList[dictionaryId]))
						.ToDictionary(entry => entry.Key, entry => entry.Value);


					// With code 61, valueData stays null and x.Value.ToString() is never null for
					// an ordinary value, so no entry matches and the key is null. A null value
					// stored in the dictionary would throw here.
					keyValue = d.FirstOrDefault(x => x.Value.ToString() == valueData?.ToString()).Key;
					break;
				default:
					break;
			}
			return keyValue;
		}

		/// <summary>
		/// Returns the key at a zero-based position in the Keys collection of the resolved
		/// dictionary. The position follows that collection's enumeration order.
		/// </summary>
		public object getKeyFromIndex(double double1 = 0, double double2 = 0, double double3 = 0, string string2 = "", string string3 = "")
		{
			// Dictionary resolution works the same way as in getKeyFromValue: a procedure line
			// when double1 > 0, otherwise the component name in string3.
			int dictionaryId = 0;
			if (double1 > 0)
			{
				string dictionaryName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 1235 &&
										x.ObjectID == double1
										 select x).FirstOrDefault().objectNameResolved;
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
							   where x.ComponentName == dictionaryName &&
									   x.AppID == SharedDataStructures.publishedApID &&
									   x.ComponentType == "Dictionary"
							   select x).FirstOrDefault().Integer1;
				// Debug.WriteLine runs only in builds where DEBUG is defined.
				Debug.WriteLine(dictionaryName);
			}
			else
			{
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
							   where x.ComponentName == string3 &&
									   x.AppID == SharedDataStructures.publishedApID &&
									   x.ComponentType == "Dictionary"
							   select x).FirstOrDefault().Integer1;
			}


			Object keyValue = null;
			int indexValue = 0;
			// Codes 61, 662, 661, 641 and 642 enter the case but set no index, so indexValue stays
			// 0 and the first key is returned when the dictionary is not empty.
			switch (Convert.ToInt32(double2))
			{
				case 61:
				case 652:
				case 662:
				case 651:
				case 661:
				case 641:
				case 642:
				case 51:
					if (double2 == 652)
					{
						// Code 652 uses the integer variable named string2 as the position.
						indexValue = Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
													   where x.VariableName == string2 &&
												  x.VariableTypeInteger == 1 &&
												  x.AppID == SharedDataStructures.publishedApID
													   select x).FirstOrDefault().IntegerValue);
						indexValue = Convert.ToInt32(indexValue);
					}
					else if (double2 == 651)
					{
						// Code 651 takes the name of the position variable from the procedure line
						// with CommandID 7004 and ObjectID double3.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
															  where x.ProcedureID == -1 &&
															 x.CommandID == 7004 &&
															 x.ObjectID == double3
															  select x).FirstOrDefault().objectNameResolved;
						indexValue = Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
													   where x.VariableName == defaultIntegerProcedureName &&
														x.VariableTypeInteger == 1 &&
														x.AppID == SharedDataStructures.publishedApID
													   select x).FirstOrDefault().IntegerValue);
						indexValue = Convert.ToInt32(indexValue);
					}
					else if (double2 == 51)
					{
						// Code 51 parses string2 directly. A non-numeric or empty string throws
						// FormatException.
						indexValue = Convert.ToInt32(string2);
					}

					Debug.WriteLine(indexValue);
					// The keys are copied into a list so they can be reached by position.
					var array = SharedDataStructures.dictionaryList[dictionaryId].Keys;
					List<Object> objectList = array.Cast<Object>().ToList();
					int size = objectList.Count();
					// An out-of-range position gives null instead of throwing. With 3 keys,
					// position 3 or -1 returns null, and position 2 returns the last key.
					if (indexValue >= 0 && indexValue < size)
					{
						keyValue = objectList[indexValue];
					}
					else
					{
						keyValue = null;
					}
					
					break;
				default:
					break;
			}
			return keyValue;
		}


		/// <summary>
		/// Returns the value stored under a key built from the chosen source. A missing key, or a
		/// code outside the list, gives null.
		/// </summary>
		public object getValueFromKey(double double1 = 0, double double2 = 0, double double3 = 0, string string2 = "", string string3 = "")
		{
			int dictionaryId = 0;
			if (double1 > 0)
			{
				string dictionaryName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 1235 &&
										x.ObjectID == double1
										 select x).FirstOrDefault().objectNameResolved;
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
							   where x.ComponentName == dictionaryName &&
									   x.AppID == SharedDataStructures.publishedApID &&
									   x.ComponentType == "Dictionary"
							   select x).FirstOrDefault().Integer1;
				Debug.WriteLine(dictionaryName);
			}
			else
			{
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
								where x.ComponentName == string3 &&
										x.AppID == SharedDataStructures.publishedApID &&
										x.ComponentType == "Dictionary"
								select x).FirstOrDefault().Integer1;
			}


			Object keyValue = null;
			Object valueValue = null;
			switch (Convert.ToInt32(double2))
			{
				case 61:				
				case 652:
				case 662:
				case 651:
				case 661:
				case 641:
				case 642:
				case 51:
					// Code 652 converts the integer variable to a boxed Int32, so it only matches
					// Int32 keys.
					if (double2 == 4 || double2 == 652)
					{
						var variableNameValue = (from x in SharedDataStructures.AppVariablesList
													   where x.VariableName == string2 &&
												  x.VariableTypeInteger == 1 &&
												  x.AppID == SharedDataStructures.publishedApID
													   select x).FirstOrDefault().IntegerValue;

						keyValue = Convert.ToInt32(variableNameValue);

						keyValue = Convert.ToInt32(keyValue);
					}
					else if(double2 == 662)
					{
						// Code 662 uses the string variable named string2 as the key.
						var variableNameValue = (from x in SharedDataStructures.AppVariablesList
												 where x.VariableName == string2 &&
											x.VariableTypeInteger == 2 &&
											x.AppID == SharedDataStructures.publishedApID
												 select x).FirstOrDefault().StringValue;

						keyValue = variableNameValue;
						keyValue = keyValue.ToString();
					}
					else if (double2 == 641)
					{
						// Code 641 takes the variable name from the procedure line with CommandID
						// 7006, then rounds that double variable to the nearest even integer. For
						// example, 4.5 becomes the Int32 key 4.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
															   where x.ProcedureID == -1 &&
															  x.CommandID == 7006 &&
															  x.ObjectID == double3
															   select x).FirstOrDefault().objectNameResolved;
						keyValue =
					Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
									 where x.VariableName == defaultIntegerProcedureName &&
											x.VariableTypeInteger == 3 &&
											x.AppID == SharedDataStructures.publishedApID
									 select x).FirstOrDefault().DoubleValue);
						
					}
					else if (double2 == 642)
					{
						// Code 642 rounds the double variable named string2 the same way, so 7.5
						// looks up key 8.
						keyValue =
					Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
									 where x.VariableName == string2 &&
											x.VariableTypeInteger == 3 &&
											x.AppID == SharedDataStructures.publishedApID
									 select x).FirstOrDefault().DoubleValue);						
					}
					else if(double2 == 651)
					{
						// Code 651 takes the integer variable's name from the procedure line with
						// CommandID 7004.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 7004 &&
										x.ObjectID == double3
										 select x).FirstOrDefault().objectNameResolved;
						keyValue = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
												x.VariableTypeInteger == 1 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().IntegerValue;
						keyValue = Convert.ToInt32(keyValue);
					}
					else if (double2 == 661)
					{
						// Code 661 takes a string variable's name from the procedure line with
						// CommandID 7005.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
															  where x.ProcedureID == -1 &&
															 x.CommandID == 7005 &&
															 x.ObjectID == double3
															  select x).FirstOrDefault().objectNameResolved;
						keyValue = (from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
												x.VariableTypeInteger == 2 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().StringValue;
						keyValue = keyValue.ToString();
					}
					else if (double2 == 51)
					{
						// Code 51 parses string2 into an Int32 key. A non-numeric string throws
						// FormatException.
						keyValue = Convert.ToInt32(string2);
					}

					Debug.WriteLine(keyValue);


					// The lookup depends on type: a boxed Int32 5 does not equal a string "5" or a
					// long 5. Only a key of the same type and value is found. Code 61 sets no
					// key, so it finds nothing.
					if (keyValue != null && SharedDataStructures.dictionaryList[dictionaryId].Contains(keyValue))
					{
						// Contains was checked first, so this indexer read only runs for a key
						// that is present.
						valueValue = SharedDataStructures.dictionaryList[dictionaryId][keyValue];
					}
					break;
				default:
					break;
			}
			return valueValue;
		}

		/// <summary>
		/// Returns the value at a zero-based position in the Values collection, mirroring
		/// getKeyFromIndex. Positions follow the same enumeration order as the keys, so the same
		/// index pairs a key with its value.
		/// </summary>
		public object getValueFromIndex(double double1 = 0, double double2 = 0, double double3 = 0, string string2 = "", string string3 = "")
		{
			int dictionaryId = 0;
			if (double1 > 0)
			{
				string dictionaryName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
										 where x.ProcedureID == -1 &&
										x.CommandID == 1235 &&
										x.ObjectID == double1
										 select x).FirstOrDefault().objectNameResolved;
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
							   where x.ComponentName == dictionaryName &&
									   x.AppID == SharedDataStructures.publishedApID &&
									   x.ComponentType == "Dictionary"
							   select x).FirstOrDefault().Integer1;
				Debug.WriteLine(dictionaryName);
			}
			else
			{
				dictionaryId = (from x in SharedDataStructures.AppComponentsList
							   where x.ComponentName == string3 &&
									   x.AppID == SharedDataStructures.publishedApID &&
									   x.ComponentType == "Dictionary"
							   select x).FirstOrDefault().Integer1;
			}
			
		
			Object keyValue = null;
			int indexValue = 0;
			// As in getKeyFromIndex, the listed codes that set no index read position 0.
			switch (Convert.ToInt32(double2))
			{
                case 61:
                
                case 652:
				case 662:
				case 651:
				case 661:
				case 641:
				case 642:
				case 51:
					if (double2 == 652)
					{
						// Code 652 uses the integer variable named string2 as the position.
						indexValue = Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
														where x.VariableName == string2 &&
												   x.VariableTypeInteger == 1 &&
												   x.AppID == SharedDataStructures.publishedApID
														select x).FirstOrDefault().IntegerValue);
						indexValue = Convert.ToInt32(indexValue);
					}
					else if (double2 == 651)
					{
						// Code 651 takes the position variable's name from the procedure line with
						// CommandID 7004 and ObjectID double3.
						string defaultIntegerProcedureName = (from x in SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
											 where x.ProcedureID == -1 &&
											x.CommandID == 7004 &&
											x.ObjectID == double3
										 select x).FirstOrDefault().objectNameResolved;
						indexValue = Convert.ToInt32((from x in SharedDataStructures.AppVariablesList
										 where x.VariableName == defaultIntegerProcedureName &&
												x.VariableTypeInteger == 1 &&
												x.AppID == SharedDataStructures.publishedApID
										 select x).FirstOrDefault().IntegerValue);
						indexValue = Convert.ToInt32(indexValue);
					}
					else if (double2 == 51)
					{
						// Code 51 parses string2 as the position.
						indexValue = Convert.ToInt32(string2);
					}

					Debug.WriteLine(indexValue);
					// The values are copied into a list for positional access. The result is held
					// in keyValue even though it is a value.
					var array = SharedDataStructures.dictionaryList[dictionaryId].Values;
					List<Object> objectList = array.Cast<Object>().ToList();
					int size = objectList.Count();
					// A position outside 0 to Count - 1 returns null instead of throwing.
					if (indexValue >= 0 && indexValue < size)
					{
						keyValue = objectList[indexValue];
					}
					else
					{
						keyValue = null;
					}
					
                break;
				default:
				break;
			}
			return keyValue;
		}
	}
}
