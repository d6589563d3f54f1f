using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace visualNtopLauncher.Tests
{
    // The forms share one display, so these run one at a time in one class.
    public class LauncherTests
    {
        // Pumps messages until done() holds or 10 s have passed.
        private static bool PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        private static Console_redirector Shell(string script)
        {
            return new Console_redirector("sh", "-c \"" + script + "\"");
        }

        private static string Output(Launcher launcher)
        {
            return ((TextBox)launcher.Controls[0]).Text;
        }

        [Fact]
        public void SplashShowsItsImageThenFadesAndCloses()
        {
            Splash splash = new Splash();
            Assert.Equal(new Size(241, 80), splash.BackgroundImage.Size);
            splash.Show();
            Stopwatch watch = Stopwatch.StartNew();
            splash.StartShutdown();

            Assert.True(PumpUntil(delegate { return splash.Opacity < 1; }));
            Assert.True(PumpUntil(delegate { return splash.IsDisposed; }));
            Assert.InRange(watch.Elapsed.TotalSeconds, 1.5, 10);
        }

        [Fact]
        public void NonEmptyLinesReachTheTextBoxInOrder()
        {
            Launcher launcher = new Launcher(Shell("echo one; echo; echo two"));
            launcher.Show();
            string expected = "one" + Environment.NewLine + "two" + Environment.NewLine;

            Assert.True(PumpUntil(delegate { return Output(launcher).Contains("two"); }));
            Assert.Equal(expected, Output(launcher));
            launcher.Close();
        }

        [Fact]
        public void ExitShowsInTheTitle()
        {
            // The child keeps the output open longer than PumpUntil waits, so only the exit of
            // the process itself can reach the title in time. A program that can't start ends so too.
            foreach (Console_redirector redirector in new[] { Shell("sleep 12 & exit 3"), new Console_redirector("no-such-program", "") })
            {
                Launcher launcher = new Launcher(redirector);
                launcher.Show();

                Assert.True(PumpUntil(delegate { return launcher.Text == "ntop has exited"; }));
                launcher.Close();
            }
        }

        [Fact]
        public void ClosingTheWindowStopsTheProgramAndItsOutputStillEnds()
        {
            // A child outlives the killed program and prints once more before the output ends.
            Console_redirector redirector = Shell("echo $$; (sleep 2; echo last) & exec sleep 30");
            Launcher launcher = new Launcher(redirector);
            bool lastLineRead = false;
            redirector.LineEvent += delegate(object sender, LineEventArgs e) { lastLineRead |= e.line == "last"; };
            string shown = null;
            launcher.Shown += delegate
            {
                PumpUntil(delegate { return Output(launcher).Length > 0; });
                shown = Output(launcher);
                launcher.Close();
            };

            Application.Run(launcher);

            int pid = int.Parse(shown.Split('\n')[0]);
            Assert.True(PumpUntil(delegate { return !Running(pid); }));
            Assert.True(PumpUntil(delegate { return lastLineRead; }));

            // Nothing starts once Kill has run, even when it ran before the launch.
            redirector = Shell("echo started");
            bool started = false;
            redirector.LineEvent += delegate { started = true; };
            redirector.Kill();
            redirector.Start();
            Thread.Sleep(2000);
            Assert.False(started);
        }

        private static bool Running(int pid)
        {
            try
            {
                return !Process.GetProcessById(pid).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
