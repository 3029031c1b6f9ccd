/*
 * Clicks a button on a shown window and pumps its message loop, since log text reaches the box
 * through BeginInvoke.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApp1.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void SetLatestButtonBringsItsMessageIntoTheLogBox()
        {
            using (var form = new Form1())
            {
                // Showing the window creates its handle, which BeginInvoke needs.
                form.Show();
                ((Button)form.Controls["btnSetLatest"]).PerformClick();
                var log = form.Controls["txtLog"];
                var watch = Stopwatch.StartNew();
                while (!log.Text.Contains("No valid SSL certificates found.") && watch.Elapsed < TimeSpan.FromSeconds(10))
                    Application.DoEvents();
                Assert.Contains("No valid SSL certificates found.", log.Text);
            }
        }
    }
}
