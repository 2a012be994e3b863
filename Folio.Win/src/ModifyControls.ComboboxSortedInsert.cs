using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Folio.Win
{
    public partial class ModifyControls
    {

        //Finds the index of the next item in sort order, so the new item can be inserted without changing the alignment


        public static int InsertItemIntoDesiredPosition(int sortType, string newItem, ComboBox comboBox)
        {
            // Stays -1 when sortType is neither 1 nor 2, when the list is empty, or when no item
            // sorts past newItem.
            int indexx = -1;
            string next_min_max_item = null;
            String[] items = comboBox.Items.Cast<Object>().Select(item => item.ToString()).ToArray();
            switch (sortType)
            {
                //// For Sorting Types By Ascending
                case 1:
                    // Picks the smallest item that compares strictly greater than newItem, so an
                    // equal item is never chosen.
                    next_min_max_item = items.OrderBy(s => s).FirstOrDefault(f => string.Compare(f, newItem, new CultureInfo("en-US"), CompareOptions.None) > 0);
                    // The index is taken from the unsorted items array, which is the combo box's
                    // own order.
                    indexx = next_min_max_item == null ? -1 : Array.FindIndex(items, row => row == next_min_max_item);
                    break;
                // For Sorting Types By Descending
                case 2:
                    // Picks the largest item strictly less than newItem, comparing without regard
                    // to case.
                    next_min_max_item = items.OrderByDescending(s => s).FirstOrDefault(f => string.Compare(f, newItem, new CultureInfo("en-US"), CompareOptions.IgnoreCase) < 0);
                    indexx = next_min_max_item == null ? -1 : Array.FindIndex(items, row => row == next_min_max_item);
                    break;


            }
            return indexx;
        }

    }
}
