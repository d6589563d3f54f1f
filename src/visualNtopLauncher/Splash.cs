/*
 * Shows a borderless, topmost splash window centred on screen, with its white background made
 * transparent. StartShutdown runs two timers together: one lowers Opacity in small steps, and the
 * other closes the form after two seconds. StopTimers halts both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace visualNtopLauncher
{
    public class Splash : Form
    {
        private System.ComponentModel.Container components = null;
        System.Windows.Forms.Timer timerLife;
        System.Windows.Forms.Timer timerOpacity;
        
        public Splash()
        {
            InitializeComponent();

            timerLife = new Timer();
            timerLife.Interval = 2000;
            timerLife.Tick += new EventHandler(timerLife_Tick);

            timerOpacity = new Timer();
            // At the nominal rate, 2000 ms of 10 ms ticks is 200 steps of 0.005, which takes
            // Opacity from 1.0 down to about 0 as timerLife closes the form.
            timerOpacity.Interval = 10;
            timerOpacity.Tick += new EventHandler(timerOpacity_Tick);
            
        }

        /// <summary>
        /// Stopping both timers leaves the form open at its current opacity.
        /// </summary>
        public void StopTimers()
        {
            timerLife.Stop();
            timerOpacity.Stop();            
        }
        public void StartShutdown()
        {
            timerOpacity.Start();
            timerLife.Start();
        }

        private void timerLife_Tick(object sender, EventArgs e)
        {
            Close();
        }

        private void timerOpacity_Tick(object sender, EventArgs e)
        {
            Opacity = Opacity - 0.005;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splash));
            this.SuspendLayout();
            // 
            // Splash
            // 
            this.TransparencyKey = System.Drawing.Color.White;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(241, 80);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
