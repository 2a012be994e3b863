/*
 * Shows a borderless, semi-transparent dark window with a centered logo. The constructor runs the
 * designer setup first and then overrides its picture and form settings. Dispose releases the
 * component container.
 */
using System.Windows.Forms;
using System.Drawing;
using Core.Properties;

namespace Core
{
    public class SplashScreen : Form
    {
        public static SplashScreen SplashScreenInstance;
        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;

        #region Methods

        public SplashScreen()
        {
            // Points to the most recently constructed splash; it is not cleared on Dispose.
            SplashScreenInstance = this;
            InitializeComponent();
            // Must follow InitializeComponent, because pictureBox1 is null until that call creates
            // it.
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.BackColor = Color.Transparent;
            // Replaces the icon that InitializeComponent loads from the form's resources.
            this.Icon = Resources.folio_transp_Ico;
            Name = "splash";
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.FromArgb(64, 64, 64);
            Opacity = 0.9;
            CenterToScreen();
        }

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

        #endregion Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Core.Properties.Resources.folio_transparent;
            this.pictureBox1.Location = new System.Drawing.Point(170, 81);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(141, 135);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 320);
            this.Controls.Add(this.pictureBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "SplashScreen";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
