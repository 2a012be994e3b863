/*
 * Declares TransparentTextBox, which holds only a private IContainer field and has no methods.
 */
using System.ComponentModel;
using MetroFramework.Components;

namespace Core
{
    public class TransparentTextBox
    {
        private IContainer components;
    }
}
