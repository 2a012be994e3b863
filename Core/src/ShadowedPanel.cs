/*
 * Creates a component container for the panel in InitializeComponent.
 */
using System.Drawing.Drawing2D;

namespace Core
{
    internal class ShadowedPanel

    {
        //Instantiate Instance variables
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
           }
    }
}
