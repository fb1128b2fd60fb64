/*
 * Plain Windows Forms window: InitializeComponent only sets font-based autoscaling, a 588×422
 * client area, name and title, and Dispose releases the components container when one exists.
 */
namespace RalvoVik.View {
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    public class SearchFilesUI : Form {
        
        private IContainer components = null;
        
        public SearchFilesUI() {
            this.InitializeComponent();
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 422);
            this.Name = "SearchFilesUI";
            this.Text = "SearchFilesUI";
            this.ResumeLayout(false);
        }
    }
}
