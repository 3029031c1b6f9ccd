/*
 * Checks how clsLogFile splits entries across files and how it writes an error with the parameters
 * of the failing method.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace WindowsFormsApp1.Tests
{
    public class LogFileTests
    {
        static string[] LogFiles() => Directory.GetFiles(Environment.CurrentDirectory, "*zlogFile*");

        static string Read(string path)
        {
            // Read and write sharing is allowed because the logger may still have the file open.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        [Fact]
        public void EachFileHolds101EntriesThatAlsoGoToSubmitLog()
        {
            clsLogFile.closeLog();
            // Closing the log and zeroing its private count starts this run in a new file, so
            // entry 101 is the last one in it and entry 102 opens the next.
            typeof(clsLogFile).GetField("count", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            var before = LogFiles();
            // Tags this run's lines so entries from earlier runs in the same files can't match.
            string run = Guid.NewGuid().ToString();
            using (var log = new LogCapture())
            {
                for (int entry = 1; entry <= 102; entry++)
                    clsLogFile.toLog(5, $"{run} entry {entry};");

                string messages = log.WaitFor($"{run} entry 1;", $"{run} entry 102;");
                Assert.Contains($"{run} entry 1;", messages);
                Assert.Contains($"{run} entry 102;", messages);
            }
            var files = LogFiles().Except(before).Select(Read).ToList();
            var first = files.Single(text => text.Contains($"{run} entry 1;"));
            Assert.Contains($"{run} entry 101;", first);
            Assert.DoesNotContain($"{run} entry 102;", first);
            Assert.Contains($"{run} entry 102;", files.Single(text => text != first));
        }

        /// <summary>
        /// Never called: toLogError only reads its parameter names, host and port.
        /// </summary>
        public static void Bind(string host, int port)
        {
        }

        [Fact]
        public void ToLogErrorWritesParameterNamesWithTheirValues()
        {
            using (var log = new LogCapture())
            {
                clsLogFile.toLogError(typeof(LogFileTests).GetMethod(nameof(Bind)), new InvalidOperationException("no certificate"), "www.example.test", 443);

                string messages = log.WaitFor("Error in Bind(");
                // The values follow the names in order, and the exception message comes after a
                // line break.
                Assert.Contains("Error in Bind(host=www.example.test, port=443, " + Environment.NewLine + "exception=no certificate)", messages);
            }
        }
    }
}
