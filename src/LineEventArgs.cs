using System;


// class to store our TextBox line value
public class LineEventArgs : EventArgs
{
    public string line;

    public LineEventArgs(string line)
    {
        this.line = line;
    }
}    

// simple class we raise when the process exits
public class ExitEventArgs : EventArgs
{
    public ExitEventArgs()
    { }
}



// Custom console redirector that runs the process on its own thread
public class Console_redirector
{
    // We pass LineEvents back to the calling class
    public delegate void LineEventHandler(object sender, LineEventArgs e);
    public event LineEventHandler LineEvent;

    // And double check to see if an exit event is fired.
    public delegate void ExitEventHandler(object sender, ExitEventArgs e);
    public event ExitEventHandler ExitEvent;

    // Class level variables
    private System.Diagnostics.Process p;
    private string cmd;
    private string args;
    // Kill and the launch take p in turns: Kill never meets an unstarted p, and nothing starts
    // once Kill has run.
    private readonly object sync = new object();
    private bool started;
    private bool killed;

    // Constructor
    public Console_redirector(string cmd, string args)
    {
        this.cmd = cmd;
        this.args = args;

    }

    // Raise the line event if anyone is listening
    protected void raise_LineEvent(object sender, LineEventArgs e)
    {
        // Copying to a local keeps a listener that unsubscribes after the null check from causing
        // a null call.
        LineEventHandler handler = LineEvent;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    // Raise the exit event if anyone is listening
    protected void raise_ExitEvent(object sender, ExitEventArgs e)
    {
        ExitEventHandler handler = ExitEvent;
        if (handler != null)
        {
            handler(sender, e);
        }
    }

    // This method runs in our spawned thread.  Launches the application, capture output via an
    // event handler, and watches for an exit event.  This means if the the process fails for any
    // reason, we will be able to see it.    
    private void LaunchConsole()
    {

        p = new System.Diagnostics.Process();

        p.StartInfo.UseShellExecute = false;

        // Allow for console output to be captured.  This must be set false to allow for full redirection.
        p.StartInfo.RedirectStandardOutput = true;

        // Don't pop up a console - no black console window should appear
        p.StartInfo.CreateNoWindow = true;


        // Set the executable and arguments.  This lets us consolidate almost all of the redirection logic.
        p.StartInfo.FileName = cmd;
        p.StartInfo.Arguments = args;


        // Redirect our output to our event handler.
        p.OutputDataReceived += new System.Diagnostics.DataReceivedEventHandler(FireLineEvent);

        // Add a handler to catch the exit event of the process.  In this way we can properly diagnose failures and
        // pass that information back to the GUI.
        p.Exited += new System.EventHandler(FireExitEvent);
        p.EnableRaisingEvents = true;

        // Launch the process, unless Kill came first
        lock (sync)
        {
            if (killed)
            {
                return;
            }
            try
            {
                p.Start();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // The program is missing or can't be started: report that as its exit.
                raise_ExitEvent(this, new ExitEventArgs());
                return;
            }
            started = true;
        }
        // Reading can only begin after Start. Each line then arrives on a thread-pool thread, so
        // LineEvent handlers run off the UI thread.
        p.BeginOutputReadLine();

        // Blocks this spawned thread, not the caller, until the process ends.
        p.WaitForExit();

        // Just in case the process does not close clean.  This fires the Exit event just in case.
        raise_ExitEvent(this, new ExitEventArgs());

    }

    // Fire the event that the process closed
    private void FireExitEvent(Object not_used, EventArgs ee)
    {
        raise_ExitEvent(this, new ExitEventArgs());
    }


    // We have gotten an input line from the process, spit it out an an event
    private void FireLineEvent(Object not_used, System.Diagnostics.DataReceivedEventArgs outLine)
    {
        // A null Data marks the end of the stream. Empty lines are dropped too, so blank output
        // lines never reach listeners.
        if (!String.IsNullOrEmpty(outLine.Data))
        {
            raise_LineEvent(this, new LineEventArgs(outLine.Data));

        }
    }

    public void Start()
    {
        // The thread is a foreground thread by default, so it keeps the application alive until
        // the process ends.
        System.Threading.Thread t = new System.Threading.Thread(LaunchConsole);
        t.Start();

    }


    // Allow the user code to kill the spawned process
    public void Kill()
    {
        lock (sync)
        {
            killed = true;
            if (started && !p.HasExited)
            {
                p.Kill();
                // Listeners can see ExitEvent more than once, from here and again after WaitForExit
                // returns.
                raise_ExitEvent(this, new ExitEventArgs());

            }
        }


    }
}
