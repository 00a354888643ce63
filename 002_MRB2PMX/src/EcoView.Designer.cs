namespace MRB2PMX
{
    partial class EcoView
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

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EcoView));
            this.SuspendLayout();
            // 
            // EcoView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EcoView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "View";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.View_Closed);
            this.ClientSizeChanged += new System.EventHandler(this.EcoView_ClientSizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EcoView_KeyDown);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.EcoView_MouseDoubleClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.View_MouseMove);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.View_MouseWheel);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
