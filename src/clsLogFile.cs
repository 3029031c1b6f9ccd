/*
 * Writes timestamped entries to text files under a fixed Today folder and forwards each entry to
 * submitLog when a listener is set. The writer opens on the first entry and is closed after every
 * 101st, so the next entry starts a new file. removeOldLogs creates both folders and moves every
 * file from Today to Old. Errors while logging are swallowed.
 */
using System;
using System.IO;
using System.Reflection;

internal class clsLogFile
{
    //===============================================
    public delegate void delegateSubmitLog(string message, bool reset, int level);
    /// <summary>
    /// Optional listener; while it is null, entries go only to the file.
    /// </summary>
    public static delegateSubmitLog submitLog;

    static int count = 0;

    //===============================================
    static StreamWriter logFile;
    static int fileNumber = 1;
    static string sourcePath = @"C:\NORMETEC Logs\Today\AutoSSL\";
    static string targetPath = @"C:\NORMETEC Logs\Old\AutoSSL\";

    //===============================================
    public static void removeOldLogs()
    {
        //Create Directories if they do not exist
        if (!Directory.Exists(targetPath))
        {
            Directory.CreateDirectory(targetPath);
        }
        if (!Directory.Exists(sourcePath))
        {
            Directory.CreateDirectory(sourcePath);
        }

        //Archive and remove old Log files
        string curFile = sourcePath + "log.log";

        if (System.IO.File.Exists(curFile))
        {
            // A leftover log.log is renamed with the current fileNumber, which is 1 until a file
            // has been opened, and is then moved with the rest.
            System.IO.File.Move(curFile, sourcePath + @"log" + fileNumber.ToString() + ".log");
        }


        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(sourcePath);

        foreach (FileInfo fi in di.GetFiles())
        {
            // File.Move throws if Old already holds a file of that name, and nothing here catches
            // it.
            System.IO.File.Move(sourcePath + fi.Name, targetPath + fi.Name);
        }
    }

    //===============================================
    static void toLogInternal(string message, int level)
    {
        try
        {
            count++;

            if (logFile != null)
                logFile.WriteLine(Environment.NewLine + "                          " + String.Format("{0:hh:mm:ss tt}", DateTime.Now) + Environment.NewLine + message);
            else
            {
                // Incremented before the name is built, so the first file of a run carries 2.
                fileNumber++;

                // The name carries a 12-hour timestamp to the second plus fileNumber, so files
                // opened within the same second still get different names.
                logFile = new StreamWriter(sourcePath + @"\zlogFile" + String.Format("{0:yyyy-MM-dd hhmmss}", DateTime.Now) + " " + fileNumber.ToString() + ".txt");

                logFile.WriteLine(System.Windows.Forms.Application.UserAppDataPath);

                logFile.WriteLine(Environment.NewLine + "                          " + String.Format("{0:hh:mm:ss tt}", DateTime.Now) + Environment.NewLine + message);
            }

            logFile.Flush();


            // Calls 1 to 101 share one file, the 101st closes it, and call 102 opens a new one.
            if (count > 100)
            {
                closeLog();
                count = 0;
            }

            if (submitLog != null)
                submitLog.BeginInvoke(message, false, level, null, null);


        }
        catch (Exception ex) { }
    }

    //===============================================
    public static void toLog(int level, string message)
    {

        toLogInternal(message, level);
    }

    //===============================================
    public static void toLogError(MethodBase method, Exception ex, params object[] values)
    {
        try
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] _values = new object[2 * parameters.Length];
            string readableValues = "Error in " + method.Name + "(";
            // Builds name=value pairs, e.g. Foo(int a, string b) with values (3, "x") gives 'Error
            // in Foo(a=3, b=x, ', and missing values print empty. A brace in the exception text
            // makes String.Format throw, and the catch then logs the raw exception.
            for (int p = 0, x = 0; p < parameters.Length; p++, x += 2)
            {
                readableValues = readableValues + "{" + x.ToString() + "}" + '=' + '{' + (x + 1).ToString() + "}" + ", ";
                _values[x] = parameters[p].Name;
                if (p < values.Length)
                    _values[x + 1] = values[p];
            }
            readableValues = readableValues + Environment.NewLine + "exception=" + ex.Message + ")";
            readableValues = readableValues + Environment.NewLine + "stack=" + ex.ToString() + ")";

            toLogInternal(String.Format(readableValues, _values), 1);
        }
        catch (Exception err)
        {
            toLog(5, ex.ToString());
            toLog(5, err.ToString());
        }
    }

    //===============================================
    public static void closeLog()
    {
        try
        {
            // With no file open this throws on the null writer and is caught, so a second call
            // does nothing.
            logFile.Close();
            logFile = null;
        }
        catch (Exception ex) { }
    }
}
