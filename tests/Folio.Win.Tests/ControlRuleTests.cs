/*
 * Exercises rules of the Folio.Win controls and forms: where a sorted combo box puts a new item,
 * which row a list picks under the pointer, how high a refreshed drop-down gets, and how
 * ModifyControls changes timers, image pans, maps and list boxes. Several facts register controls
 * or data in static collections of DrawControls and SharedDataStructures, where ModifyControls
 * looks them up. Each of those facts removes what it added in a finally block, so later facts do
 * not see it. The nested subclasses only expose protected members, so a test can read a window
 * style or raise mouse events directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using Xunit;

namespace Folio.Win.Tests
{
    // Rules of the controls and forms of Folio.Win.
    public class ControlRuleTests
    {
        /// <summary>
        /// Builds a ComboBox holding the items in the order given, which is the existing list that
        /// InsertItemIntoDesiredPosition scans.
        /// </summary>
        static ComboBox Combo(params string[] items)
        {
            var combo = new ComboBox();
            combo.Items.AddRange(items);
            return combo;
        }

        [Fact]
        public void NewItemsGoBeforeTheNextItemInSortOrder()
        {
            // Ascending: before the smallest item greater than the new one.
            Assert.Equal(1, ModifyControls.InsertItemIntoDesiredPosition(1, "c", Combo("b", "d", "f")));
            // The index is that of the item itself, not of an earlier item containing its text.
            Assert.Equal(1, ModifyControls.InsertItemIntoDesiredPosition(1, "abc", Combo("ab", "b")));
            // Descending compares without regard to case.
            Assert.Equal(2, ModifyControls.InsertItemIntoDesiredPosition(2, "c", Combo("F", "D", "B")));
            // -1: nothing sorts past the new item, or the sort type is neither 1 nor 2.
            Assert.Equal(-1, ModifyControls.InsertItemIntoDesiredPosition(1, "z", Combo("b", "d")));
            // With "b" and "d", ascending order would give 1 here, so the -1 comes from sort type
            // 3 alone.
            Assert.Equal(-1, ModifyControls.InsertItemIntoDesiredPosition(3, "c", Combo("b", "d")));
        }

        /// <summary>
        /// Exposes the protected CreateParams style bits, so a test can see whether the Password
        /// setting reaches the window.
        /// </summary>
        class PasswordBox : PasswordTextBox { public int Style => CreateParams.Style; }

        class TextList : CustomBitmapListbox
        {
            /// <summary>
            /// Raises a left double click at x 10 and the given y through the protected handler,
            /// with no real input reaching a window.
            /// </summary>
            public void DoubleClickAt(int y) => OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, 10, y, 0));
        }

        class ImageList : CustomImageListBox
        {
            /// <summary>
            /// Raises a single left click the same way, at x 10 and the given y.
            /// </summary>
            public void ClickAt(int y) => OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0));
        }

        [Fact]
        public void ListsPickTheRowDrawnUnderThePointerAndClearWithOneRow()
        {
            // Both lists turn their vertical bar on, so the one-row ClearList case at the end runs
            // with the scroll bar shown.
            using (var texts = new TextList { VerticalBar = true })
            using (var images = new ImageList { VerticalBar = true })
            {
                texts.ControlHeight = 200; // 7 rows of 25 px
                for (int i = 0; i < 7; i++)
                    texts.AddText("item" + i, 0);
                texts.DoubleClickAt(160); // row 6 is drawn from y 150 to 175
                // 160 / 25 is 6.4, which falls in row 6, so the double click selects the seventh
                // text.
                Assert.Equal("item6", texts.SelectedItem);

                int doubleClicks = 0;
                // Counts CustomMouseDoubleClick raises, so the fact can show that a single click
                // raises none.
                images.CustomMouseDoubleClick += (s, e) => doubleClicks++;
                // With three 10 × 10 bitmaps, row 0 spans 100 px starting at y 6, as the comment
                // below states.
                images.ControlHeight = 305;
                for (int i = 0; i < 3; i++)
                    images.AddImage(new Bitmap(10, 10));
                images.ClickAt(103); // row 0 is drawn from y 6 to 106
                // Y 103 still lies inside row 0, so the click highlights index 0, and being a
                // single click it raises no double click.
                Assert.Equal(0, doubleClicks);
                Assert.Equal(0, images.HighlightItemIndex);

                // One row high, with the scroll bar on.
                texts.ControlHeight = 40;
                images.ControlHeight = 50;
                // No assertion follows: this part passes if ClearList returns without throwing at
                // heights that fit only one row.
                texts.ClearList();
                images.ClearList();
            }
        }

        [Fact]
        public void ARefreshedDropDownListIsAtMostFifteenRowsHighAndShowsItsFirstRows()
        {
            using (var list = new CustomBitmapComboboxItemList())
            {
                for (int i = 0; i < 15; i++)
                    list.ItemList.Add("item" + i);
                // RefreshList(20) sizes the list by 20 px rows: 15 items give 15 × 20 = 300.
                list.RefreshList(20);
                Assert.Equal(300, list.Height);

                for (int i = 15; i < 20; i++)
                    list.ItemList.Add("item" + i);
                // Twenty items at 20 px would need 400, but the height stays at the 300 cap, and
                // the two visible-item properties are compared with the values shown.
                list.RefreshList(20);
                Assert.Equal((300, 0, 15), (list.Height, list.BottomVisibleItem, list.TopVisibleItem));
            }
        }

        [Fact]
        public void ATimerNamedByItsObjectIdTakesTheNewInterval()
        {
            const int App = 4242;
            // publishedApID and the procedure-lines entry are both keyed by this id, and the
            // timer's AccessibleName carries the same id as text.
            SharedDataStructures.publishedApID = App;
            // The line links object id 3 to the resolved name "clock", which is the timer's Tag,
            // and the call below passes object id 3.
            SharedDataStructures.ProcedurelinesDictionary[App] = new List<ProcedurelinesClass>
            {
                new ProcedurelinesClass { ProcedureID = -1, CommandID = 9201, ObjectID = 3, objectNameResolved = "clock" },
            };
            // The interval starts at 1000, different from 250, so the assertion can tell whether
            // the call changed it.
            var timer = new CustomTimer { Tag = "clock", AccessibleName = App.ToString(), Interval = 1000 };
            DrawControls.DrawTimerAppProcedureListBox.Add(timer);
            try
            {
                // 9202 with a literal (51): integer2 is the new interval.
                new ModifyControls().DrawModifyTimer(9202, App, null, 0, 51, 250, 0, 0, 0, 3, 0);
                Assert.Equal(250, timer.Interval);
            }
            finally
            {
                // The static timer list is shared by every fact, so the timer is taken out even
                // when the assertion fails.
                DrawControls.DrawTimerAppProcedureListBox.Remove(timer);
                timer.Dispose();
            }
        }

        [Fact]
        public void APanWithAZeroStepEnds()
        {
            const int App = 4712;
            // Registers a 20 × 10 PictureBox under the app with the name "Pic", which is the
            // container name passed to drawModifyImageContainer.
            DrawControls.DrawImageAppProcedure2[App] = new Dictionary<string, PictureBox> { ["Pic"] = new PictureBox { Width = 20, Height = 10 } };
            // The 50 × 10 bitmap is wider than the 20 px box, which leaves room to pan, and
            // procedure id 7 matches the id in the call.
            var strip = new AppVariables { AppID = App, ProcedureID = 7, VariableName = "strip", ImageBitmap = new Bitmap(50, 10) };
            SharedDataStructures.AppVariablesList.Add(strip);
            try
            {
                // integer2 251 is LocalBitmapMove; double3 (the step) 0, double4 1 and 2 (the directions).
                foreach (int direction in new[] { 1, 2 })
                {
                    // Runs on a pool thread, so a pan that never ends fails the ten-second Wait
                    // and does not hang the test run.
                    var pan = Task.Run(() => new ModifyControls().drawModifyImageContainer(6001, App, 7, 0, null, "", "Pic", "Image", "strip", "", "",
                        0, 0, 0, 251, 0, 0, 0, 0, 0, direction, 0, 0));
                    Assert.True(pan.Wait(TimeSpan.FromSeconds(10)), "the pan never ended");
                }
            }
            finally
            {
                // Undoes both static registrations, so a later fact using the same app id or
                // variable list starts clean.
                DrawControls.DrawImageAppProcedure2.Remove(App);
                SharedDataStructures.AppVariablesList.Remove(strip);
            }
        }

        [Fact]
        public void APasswordBoxAsksForAMaskedEdit()
        {
            // ES_PASSWORD is the Win32 edit-control style bit that makes the control show mask
            // characters.
            const int ES_PASSWORD = 0x20;
            using (var box = new PasswordBox())
            {
                // Before Password is set, the bit is clear.
                Assert.Equal(0, box.Style & ES_PASSWORD);
                // Reading Handle creates the window now, so the later comparison holds a handle
                // from before the change.
                IntPtr window = box.Handle;
                box.Password = true;
                Assert.Equal(ES_PASSWORD, box.Style & ES_PASSWORD);
                // The style counts only when a window is made, so a box that has one gets a new one.
                Assert.NotEqual(window, box.Handle);
            }
        }

        [Fact]
        public void AMapWhoseBooleanVariableIsMissingIsShownAndDisabled()
        {
            // The map starts hidden, so a true Visible afterwards comes from the call, and its
            // AccessibleName "8" matches the 8 passed to property.
            var map = new GMap.NET.WindowsForms.GMapControl { Tag = "map1", AccessibleName = "8", Visible = false };
            DrawControls.DrawMapAppProcedureListBox.Add(map);
            try
            {
                // Data type 612: the boolean variable named "missing", which the app does not hold.
                _ = ModifyControls.property(6018, 0, "map1", 8, null, "Visibility", 0, 612, 0, 0, null, 0, 0, 0, 0, 0, "missing");
                _ = ModifyControls.property(6018, 0, "map1", 8, null, "Enable", 0, 612, 0, 0, null, 0, 0, 0, 0, 0, "missing");
                Assert.Equal((true, false), (map.Visible, map.Enabled));
            }
            finally
            {
                DrawControls.DrawMapAppProcedureListBox.Remove(map);
            }
        }

        [Fact]
        public void AListIsFilledFromTheReaderThatItsValueNames()
        {
            // Saves appDomainID so the finally block can restore it; the list's AccessibleName and
            // both readers' AppID use the same 9.
            int domain = SharedDataStructures.appDomainID;
            SharedDataStructures.appDomainID = 9;
            var list = new CustomBitmapListbox { Tag = "list1", AccessibleName = "9" };
            DrawControls.DrawListboxAppProcedureListBox.Add(list);
            // Two readers of the local database (Integer1 0): "name" names the column and the reader "nameReader".
            SharedDataStructures.AppComponentsList.Add(new AppComponents { AppID = 9, ComponentType = "Reader", ComponentName = "cityReader", String2 = "select city from people" });
            // cityReader is added first, so a result of "Ann" shows the reader is chosen by name
            // and not by its position.
            SharedDataStructures.AppComponentsList.Add(new AppComponents { AppID = 9, ComponentType = "Reader", ComponentName = "nameReader", String2 = "select name from people" });
            try
            {
                // An in-memory SQLite database exists only while this connection is open, so the
                // fill must run inside the using block.
                using (var database = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
                {
                    database.Open();
                    // One row is inserted, so a correct fill leaves exactly one item, the name
                    // "Ann", and not the city "Oslo".
                    new System.Data.SQLite.SQLiteCommand("create table people(city text, name text); insert into people values ('Oslo', 'Ann')", database).ExecuteNonQuery();
                    // Data type 99: a reader.
                    new ModifyControls().drawModifyCustomListbox(0, 9, 0, 0, database, null, "list1", "Fill Listbox", null, "name", 0, 99, 0, 0, 0, null, 0, 0, 0, 0, 0, 0);
                }
                Assert.Equal(new[] { "Ann" }, list.ItemList);
            }
            finally
            {
                SharedDataStructures.appDomainID = domain;
                // Removing by AppID 9 takes out both readers added above.
                SharedDataStructures.AppComponentsList.RemoveAll(x => x.AppID == 9);
                DrawControls.DrawListboxAppProcedureListBox.Remove(list);
            }
        }

        [Fact]
        public void FullScreenTogglesToBorderlessAndBack()
        {
            // The starting border style and bounds are the values the second toggle must bring
            // back.
            using (var form = new Form { FormBorderStyle = FormBorderStyle.Sizable, Bounds = new Rectangle(10, 20, 300, 200) })
            {
                // ToggleFullScreen and IsFullScreen are called as extension methods on Form; the
                // first toggle fills the primary screen's bounds.
                form.ToggleFullScreen();
                Assert.True(form.IsFullScreen());
                Assert.Equal(Screen.PrimaryScreen.Bounds, form.Bounds);

                // The second toggle restores the border style and bounds that the first one
                // replaced.
                form.ToggleFullScreen();
                Assert.False(form.IsFullScreen());
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
                Assert.Equal(new Rectangle(10, 20, 300, 200), form.Bounds);
            }
            // A form made borderless elsewhere has no frame to go back to.
            using (var form = new Form { FormBorderStyle = FormBorderStyle.None })
            {
                // The toggle throws instead of returning, so callers must not toggle a form that
                // other code made borderless.
                Assert.Throws<KeyNotFoundException>(() => form.ToggleFullScreen());
            }
        }
    }
}
