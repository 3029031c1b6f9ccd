/*
 * A window whose seven buttons each run one certificate or port operation, using the win-acme
 * folder, process name, application ID and host from its text boxes. Results come back through
 * clsLogFile: Load hands it submitLog, which posts each message into the read-only log box on the
 * UI thread, and closing the window closes the log. ExecuteCommand runs a command line through
 * cmd.exe and returns its combined output.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace WindowsFormsApp1
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs a whole command line through cmd.exe /c, waits for it and returns what it printed
        /// on standard output and standard error.
        /// </summary>
        public static string ExecuteCommand(string command)
        {
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/c " + command,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();
            // Standard error is drained in the background while standard output is read here, so a
            // child that fills one pipe can't block waiting for the other to be read; the error
            // text comes after all the output, not interleaved with it.
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }

        // Called by the logger on another thread, so the log box is changed on the UI thread.
        private void submitLog(string message, bool reset, int level)
        {
            // BeginInvoke returns at once and needs the window's handle to exist; the text reaches
            // the box only when the UI message loop runs.
            BeginInvoke((MethodInvoker)delegate
            {
                if (reset)
                    txtLog.Clear();
                txtLog.AppendText(message + Environment.NewLine);
            });
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            clsLogFile.submitLog = submitLog;
            clsLogFile.removeOldLogs();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            clsLogFile.closeLog();
        }

        /// <summary>
        /// All seven buttons share this handler, and the sender picks the operation. Three results
        /// are logged at level 5; the delete and the two port searches are called without logging a
        /// result here.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender == btnInstallSSL)
                    clsLogFile.toLog(5, clsSSL.installSSLforNewIIS(txtSoftwarePath.Text));
                else if (sender == btnRenew)
                    clsLogFile.toLog(5, clsSSL2.CheckAndRenewCertificatesIIS(txtSoftwarePath.Text));
                else if (sender == btnSetLatest)
                    clsLogFile.toLog(5, clsDeleteSSL.setLatestCertificateInIIS());
                else if (sender == btnDeleteOld)
                    clsDeleteSSL.deleteOldCertificates();
                else if (sender == btnFindHttpsPorts)
                    clsPortChecker.FindHttpsPorts(txtProcessName.Text);
                else if (sender == btnFindPortForAppId)
                    clsPortChecker.FindPortForAppId(txtAppId.Text);
                else if (sender == btnFindPortForAppIdAndHost)
                    clsLogFile.toLog(5, clsPortChecker.FindPortForAppIdAndHost(txtAppId.Text, txtHost.Text));
            }
            catch (Exception ex)
            {
                // Any failure is logged rather than rethrown, so the window stays open; toLogError
                // pairs this method's parameter names, sender and e, with the values passed.
                clsLogFile.toLogError(MethodBase.GetCurrentMethod(), ex, sender, e);
            }
        }
    }
}
