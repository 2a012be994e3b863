using System.Drawing;
using System.Windows.Forms;

namespace CustomCombobox
{
    partial class CustomCombobox1
    {

        private TextBox searchBox;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();

            this.searchBox = new System.Windows.Forms.TextBox();
            this.customComboboxItemList = new Folio.Win.CustomControls.CustomBitmapComboboxItemList();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.panel1.Location = new System.Drawing.Point(392, 52);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(194, 39);
            this.panel1.TabIndex = 0;
            this.panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseClick);
            //
            // searchBox
            // 
            this.searchBox.Location = new System.Drawing.Point(4,5);
            this.searchBox.Name = "panel1";
            this.searchBox.Size = new System.Drawing.Size(this.panel1.Width - this.panel1.Height - 30, 20);
            this.searchBox.TabIndex = 0;
            this.searchBox.TextChanged += new System.EventHandler(this.SearchBox_TextChanged);
            this.searchBox.Parent = this.panel1;
            this.searchBox.BorderStyle = BorderStyle.None;
            this.searchBox.Font = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Point);
            // 
            // customListbox11
            // 
            this.customComboboxItemList.BackColor = System.Drawing.Color.Transparent;
            this.customComboboxItemList.ControlHeight = 0;
            this.customComboboxItemList.ControlSize = new System.Drawing.Size(0, 0);
            this.customComboboxItemList.ControlWidth = 0;
            this.customComboboxItemList.Location = new System.Drawing.Point(392, 88);
            this.customComboboxItemList.Name = "customListbox11";
            this.customComboboxItemList.Size = new System.Drawing.Size(194, 318);
            this.customComboboxItemList.TabIndex = 2;
            // 
            // CustomCombobox1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.customComboboxItemList);
            this.Name = "CustomCombobox1";
            this.Size = new System.Drawing.Size(602, 466);
            this.ResumeLayout(false);
        }

        #endregion
        public Form DropDownListPanel;
        public System.Windows.Forms.Panel panel1;
        public Folio.Win.CustomControls.CustomBitmapComboboxItemList customComboboxItemList;
    }
}
