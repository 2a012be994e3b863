using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Folio.Win.Tests
{
    // Rules of the controls and forms of Folio.Win.
    public class ControlRuleTests
    {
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
            Assert.Equal(-1, ModifyControls.InsertItemIntoDesiredPosition(3, "c", Combo("b", "d")));
        }

        class PasswordBox : PasswordTextBox { public int Style => CreateParams.Style; }

        [Fact]
        public void APasswordBoxAsksForAMaskedEdit()
        {
            const int ES_PASSWORD = 0x20;
            using (var box = new PasswordBox())
            {
                Assert.Equal(0, box.Style & ES_PASSWORD);
                box.Password = true;
                Assert.Equal(ES_PASSWORD, box.Style & ES_PASSWORD);
            }
        }

        [Fact]
        public void FullScreenTogglesToBorderlessAndBack()
        {
            using (var form = new Form { FormBorderStyle = FormBorderStyle.Sizable, Bounds = new Rectangle(10, 20, 300, 200) })
            {
                form.ToggleFullScreen();
                Assert.True(form.IsFullScreen());
                Assert.Equal(Screen.PrimaryScreen.Bounds, form.Bounds);

                form.ToggleFullScreen();
                Assert.False(form.IsFullScreen());
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
                Assert.Equal(new Rectangle(10, 20, 300, 200), form.Bounds);
            }
            // A form made borderless elsewhere has no frame to go back to.
            using (var form = new Form { FormBorderStyle = FormBorderStyle.None })
            {
                Assert.Throws<KeyNotFoundException>(() => form.ToggleFullScreen());
            }
        }
    }
}
