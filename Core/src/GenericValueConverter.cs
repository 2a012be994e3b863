/*
 * Adds a TryParse extension on strings that uses the TypeDescriptor converter for T: "12" as int
 * gives 12 and true, while any conversion error gives false and default(T).
 */
using System;

namespace Core
{
    static class GenericValueConverter
    {
        public static bool TryParse<T>(this String input, out T result)
        {
            bool success = false;
            result = default(T);
            System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
            if (tc != null)
            {
                try
                {
                    result = (T)tc.ConvertFromString(input);
                    success = true;
                }
                catch { }
            }
            return success;
        }
    }
}
