/*
 * Hosts a Console_redirector in a window. The constructor subscribes to its line and exit events,
 * OnLoad starts it, and closing the window kills it. Both event handlers hand their work to the UI
 * thread through RunOnUiThread, which appends each line or retitles the window.
 */
using System;
using System.Windows.Forms;

namespace visualNtopLauncher
{
    // The main window: starts ntop once it has a handle, shows each line that ntop prints, and
    // stops ntop when it closes.
    public class Launcher : Form
    {
        private System.Windows.Forms.TextBox textOutput;
        private Console_redirector redirector;

        public Launcher(Console_redirector redirector)
        {
            InitializeComponent();

            this.redirector = redirector;
            // Subscribing before OnLoad calls Start means the earliest lines already find a
            // handler.
            redirector.LineEvent += new Console_redirector.LineEventHandler(redirector_LineEvent);
            redirector.ExitEvent += new Console_redirector.ExitEventHandler(redirector_ExitEvent);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Start waits for OnLoad because BeginInvoke needs a window handle. Before one exists,
            // it throws and the line would be dropped.
            redirector.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            redirector.Kill();
        }

        // Lines and exits arrive on other threads; the window may already be gone.
        private void RunOnUiThread(MethodInvoker action)
        {
            try
            {
                // BeginInvoke queues without waiting, so event threads never block on the UI
                // thread.
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void redirector_LineEvent(object sender, LineEventArgs e)
        {
            // Each line gets its own newline, so "one" then "two" become "one\r\ntwo\r\n" on
            // Windows.
            RunOnUiThread(delegate { textOutput.AppendText(e.line + Environment.NewLine); });
        }

        private void redirector_ExitEvent(object sender, ExitEventArgs e)
        {
            RunOnUiThread(delegate { Text = "ntop has exited"; });
        }

        private void InitializeComponent()
        {
            this.textOutput = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textOutput
            // 
            this.textOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textOutput.Multiline = true;
            this.textOutput.Name = "textOutput";
            this.textOutput.ReadOnly = true;
            this.textOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            // 
            // Launcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.textOutput);
            this.Name = "Launcher";
            this.Text = "ntop";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
