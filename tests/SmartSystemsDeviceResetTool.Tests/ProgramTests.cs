/*
 * Runs the reset tool's real entry point in-process with a command line split on spaces. A Windows
 * Forms timer answers each modal form the tool opens and records its caption. Console output is
 * redirected so the line the queue writer prints becomes the result to compare. Each test asserts
 * both what was queued and which dialogs appeared, in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SmartSystemsDeviceResetTool
{
    /// <summary>
    /// Starts the tool through its entry point with the console's command line, answers its
    /// message boxes and reads what the queue stand-in printed. One class, so the tests never share
    /// Console or the UI at the same time.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Never cleared between Run calls in one test, so answers are indexed by the test's
        /// running dialog count, not per Run.
        /// </summary>
        private readonly List<string> captions = new List<string>();
        /// <summary>
        /// When set, the capture writer is disposed before use, so the tool's console write throws;
        /// the test expects an "Error" dialog.
        /// </summary>
        private bool queueWriteFails;

        private string Run(string commandLine, params DialogResult[] answers)
        {
            string[] args = commandLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var answered = new HashSet<Form>();
            // A Forms timer ticks through the message loop that a modal dialog pumps, so it can
            // answer dialogs while the tool waits on them.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList snapshots OpenForms, because setting DialogResult closes the form and
                // changes that collection. The set keeps a still-closing form from being answered
                // twice.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !answered.Contains(f)).ToList())
                {
                    answered.Add(form);
                    captions.Add(form.Text);
                    form.DialogResult = captions.Count <= answers.Length ? answers[captions.Count - 1] : DialogResult.No;
                }
            };
            TextWriter console = Console.Out;
            var output = new StringWriter();
            if (queueWriteFails)
                output.Dispose();
            Console.SetOut(output);
            timer.Start();
            try
            {
                // Passing args as the single array element matches a Main(string[]) signature.
                typeof(Form1).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restored in finally, so a throwing entry point cannot leave Console redirected
                // for later tests.
                timer.Dispose();
                Console.SetOut(console);
            }
            // Trim drops the trailing newline, so a run that queued nothing returns "".
            return output.ToString().Trim();
        }

        private static string Queued(string device, string bootType)
        {
            // Matches the printed format: destination, then action "Set", then the boot command
            // message.
            return device + " Set <Subsystem Name=\"SS_Client\"><Group Name=\"Command\"><Field Name=\"Boot\">" + bootType + "</Field></Group></Subsystem>";
        }

        [Fact]
        public void WarmBootQueuesWithoutAsking()
        {
            Assert.Equal(Queued("dev1", "Warm"), Run("dev1 Warm Online computer 7xx 751 3.40"));
            Assert.Empty(captions);
        }

        [Fact]
        public void CleanBootQueuesOnlyAfterYes()
        {
            Assert.Equal(Queued("dev2", "Clean"), Run("dev2 Clean Online c k 20 3.41", DialogResult.Yes));
            // The answer No leaves no line queued, yet the question still appears, as the second
            // caption shows.
            Assert.Equal("", Run("dev2 Clean Online c k 20 3.41", DialogResult.No));
            Assert.Equal(new[] { "Are you sure?", "Are you sure?" }, captions);
        }

        [Fact]
        public void FailedQueueWriteIsShown()
        {
            queueWriteFails = true;
            Run("dev1 Warm Online computer 7xx 751 3.40", DialogResult.OK);
            Assert.Equal(new[] { "Error" }, captions);
        }

        [Theory]
        [InlineData("dev1 Warm Online computer 7xx", "Error")]
        [InlineData("dev1 Warm Offline computer 7xx 751 3.40", "Device is Disconnected")]
        [InlineData("dev1 Warm Online computer 7xx 751 3.39", "Invalid Reference Client")]
        [InlineData("dev1 Warm Online computer 7xx 751", "Invalid Reference Client")]
        public void RefusedResetQueuesNothing(string commandLine, string caption)
        {
            Assert.Equal("", Run(commandLine, DialogResult.OK));
            Assert.Equal(new[] { caption }, captions);
        }

        [Theory]
        [InlineData("dev3 Clean Online c k 3000 3.41", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online c k 31 3.41", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online c n 2 3.41", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online c v 60 3.41", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41 wm2003", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41 wm4.2", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41 wince4.2", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41 wince", "Clean Boot Not Supported")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41 wm6.5", "Are you sure?")]
        [InlineData("dev3 Clean Online computer 7xx 751 3.41 wince6.0", "Are you sure?")]
        public void CleanBootSupportRules(string commandLine, string caption)
        {
            // Answering No keeps output empty in every case, so only the caption tells a refusal
            // from a confirmation prompt.
            Assert.Equal("", Run(commandLine, DialogResult.No));
            Assert.Equal(new[] { caption }, captions);
        }

        [Fact]
        public void ThreePartSsRefIsCutToItsFirstTwoParts()
        {
            Assert.Equal(Queued("dev1", "Warm"), Run("dev1 Warm Online computer 7xx 751 3.40.2"));
        }

        [Theory]
        [InlineData("dev4 Warm Busy computer 7xx 751 3.40", "Warm", 1)]
        [InlineData("dev4 Clean 4 c k 20 3.41", "Clean", 2)]
        public void BusyDeviceIsQueuedAfterItsConfirmations(string commandLine, string bootType, int questions)
        {
            Assert.Equal(Queued("dev4", bootType), Run(commandLine, DialogResult.Yes, DialogResult.Yes));
            // The Warm case asks once and the Clean case twice before queuing.
            Assert.Equal(Enumerable.Repeat("Are you sure?", questions), captions);
        }
    }
}
