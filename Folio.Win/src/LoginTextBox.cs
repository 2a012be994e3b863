/*
 * Holds a component container that InitializeComponent creates, and nothing more.
 */
using System.Windows.Forms;

namespace Folio.Win
{
    class LoginTextBox
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
