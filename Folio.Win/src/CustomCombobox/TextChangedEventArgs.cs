/*
 * Event data that carries one text value, set in the constructor and read-only to outside code.
 */
using System;
using System.Windows.Forms;

namespace CustomCombobox
{
    public class TextChangedEventArgs : EventArgs
    {
        public string Text { get; private set; }
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }
    }
}
