namespace RalvoVik.View {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Logger;
    
    public class Splash_Screen : Form {
        
        internal string CLASS_NAME;
        
        /// <summary>
        /// Static, so every instance shares the one logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("");
        
        private Timer m_objTimer;
        
        /// <summary>
        /// Together with fadeOut this marks the phase: fading in, fading out, or finished once both
        /// are false.
        /// </summary>
        private bool fadeIn;
        
        private bool fadeOut;
        
        private System.ComponentModel.IContainer components;
        
        private Label label1;
        
        /// <summary>
        /// Starts at half opacity and begins the fade timer at once, so construction alone drives
        /// the form toward closing itself.
        /// </summary>
        public Splash_Screen() {
            this.CLASS_NAME = "Splash Class";
            this.m_objTimer = new Timer();
            this.fadeIn = true;
            this.fadeOut = false;
            this.components = null;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Opacity = 0.5D;
            // label1 exists only after this call, so the label text must be set after it.
            this.InitializeComponent();
            // The year is read once at construction, so it shows the year in which the form was
            // created.
            this.label1.Text = ("© Copyright "
                        + (System.DateTime.Now.Year.ToString() + " PrinoVex Software Pvt. Ltd."));
            this.SetAndStartTimer();
        }
        
        private void SetAndStartTimer() {
            try {
                // Each 60 ms tick moves opacity by 0.02, so fading from 0.5 to 1 takes about 25
                // ticks (1.5 s) and fading back to 0 about 50 ticks (3 s).
                this.m_objTimer.Interval = 60;
                this.m_objTimer.Tick += new EventHandler(this.m_objTimer_Tick);
                this.m_objTimer.Start();
            }
            catch (Exception ex) {
                m_objLogFile.LogError(this.CLASS_NAME, "SetAndStartTimer", ex);
            }
        }
        
        private void m_objTimer_Tick(object sender, EventArgs e) {
            string l_methodName = "t_Tick";
            try {
                if (fadeIn) {
                    // Opacity is a double stepped by 0.02, so it may pass 1 slightly; Windows
                    // Forms clamps it to the 0 to 1 range.
                    if ((this.Opacity < 1)) {
                        this.Opacity = (this.Opacity + 0.02D);
                    }
                    else {
                        this.fadeIn = false;
                        this.fadeOut = true;
                    }
                }
                else if (this.fadeOut) {
                    if ((this.Opacity > 0)) {
                        this.Opacity = (this.Opacity - 0.02D);
                    }
                    else {
                        // Clearing this flag leaves both flags false, so the check below stops the
                        // timer and closes the form on this same tick.
                        this.fadeOut = false;
                    }
                }
                // Both flags are false only after fading out ends, so the timer stops before Close
                // to keep a tick from landing on a closed form.
                if (((this.fadeIn == false) 
                            && (this.fadeOut == false))) {
                    this.m_objTimer.Stop();
                    this.Close();
                }
            }
            catch (Exception ex) {
                // The exception is only logged, so the timer keeps running and the next tick tries
                // again.
                m_objLogFile.LogError(this.CLASS_NAME, l_methodName, ex);
            }
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash_Screen));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(51, 160);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 3;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(350, 180);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Splash_Screen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Splash_Screen";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
