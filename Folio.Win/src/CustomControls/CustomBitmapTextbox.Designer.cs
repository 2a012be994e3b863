namespace Folio.Win.CustomControls
{
    partial class CustomBitmapTextbox
    {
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
            this.transparentTextBox1 = new TransparentTextBox();
            this.SuspendLayout();
            // 
            // transparentTextBox1
            // 
            this.transparentTextBox1.Location = new System.Drawing.Point(26, 32);
            this.transparentTextBox1.Name = "transparentTextBox1";
            this.transparentTextBox1.Password = false;
            this.transparentTextBox1.Size = new System.Drawing.Size(100, 96);
            this.transparentTextBox1.TabIndex = 0;
            this.transparentTextBox1.Text = "";
            this.transparentTextBox1.m_transparent = false;
            // 
            // CustomBitmapTextbox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.transparentTextBox1);
            this.Name = "CustomBitmapTextbox";
            this.ResumeLayout(false);
        }

        #endregion

        public TransparentTextBox transparentTextBox1;
    }
}
