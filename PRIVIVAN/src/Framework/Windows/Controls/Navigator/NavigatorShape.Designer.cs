namespace PRIVIVAN.Framework.Windows.Controls.Navigator
{
    partial class NavigatorShape
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // NavigatorShape
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NavigatorShape";
            this.Size = new System.Drawing.Size(150, 43);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
