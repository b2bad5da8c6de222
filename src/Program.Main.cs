using System;
using System.Diagnostics;
using System.IO;

namespace procIDStatus
{
    /// <summary>
    /// Command dispatcher; the result is reported through the process exit code, and file output
    /// always goes to the path in args[2] via writeToFile.
    /// </summary>
    partial class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("args is:");
            for (int i = 0; i < args.Length; i++)
            {
                Console.WriteLine("args[" + i + "] is: " + args[i]);
            }
            try
            {
                // Fewer than two arguments exits with -1; the /m, /f, /d and /e branches also read
                // args[2] and throw if it is absent.
                // With fewer than two arguments the exit code is -1. If no switch matches, Main just
                // returns and the exit code is 0.
                if (args.Length > 1)
                {
                    // Each switch is matched with Contains, not equality, so any first argument
                    // holding "/c" takes this branch before later switches are tested.
                    // Switches are tested with Contains in this order, so an argument such as "/cm" is
                    // taken as "/c".
                    if (args[0].Contains("/c"))
                    {
                        int isfound = doProcessCheck(args);
                        Environment.Exit(isfound);
                    }
                    else if (args[0].Contains("/k"))
                    {
                        int wasKilled = doProcessKill(args);
                        Environment.Exit(wasKilled);
                    }
                    else if (args[0].Contains("/m"))
                    {
                        // Needs a third argument, the destination folder.
                        CopyFolder(args[1], args[2]);
                        Environment.Exit(1);
                    }
                    else if (args[0].Contains("/f"))
                    {
                        //1 is directory to look in
                        //arg 2 is filename in this case
                        findInstallCMD(args[1], args);
                        Environment.Exit(1);
                    }
                    else if (args[0].Contains("/d"))
                    {
                        deletePath("C:\\", args);
                        Environment.Exit(1);
                    }
                    else if (args[0].Contains("/e"))
                    {
                        //look in this file
                        findDeletePath(args);

                        Environment.Exit(1);
                    }

                }
                else
                {
                    Environment.Exit(-1);
                }
                
            }
            catch (Exception ex)
            {
                // FileMode.Create truncates the log, so only the most recent exception is kept.
                FileStream fs = new FileStream(@"c:\system.sav\logs\procIDerror.txt", FileMode.Create,
                   FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write("Exception in prodID: " + ex.Message);
                sw.Close();
            }
            
        }


        public static void findDeletePath(string[] args)
        {
            string temp;
            StreamReader sr = new StreamReader(args[1]);
            try
            {
                while ((temp = sr.ReadLine()) != null)
                {
                    if (temp.Contains("Set block="))
                    {
                        // Only the text between the first and second '=' is kept; as in
                        // findInstallCMD, the last matching line wins.
                        string[] split = temp.Split('=');
                        writeToFile(split[1], args);

                    }
                }
            }
            finally
            {
                sr.Close();
            }

           

        }

        public static int doProcessCheck(string[] args)
        {
            Console.WriteLine("In process check");
            Process[] processlist = Process.GetProcesses();

            Console.WriteLine("processlist is:");
            for (int i = 0; i < processlist.Length; i++)
            {
                Console.WriteLine("processlist[" + i + "] is: " + processlist[i].Id + " - " + processlist[i]);

            }
            for (int i = 0; i < processlist.Length; i++)
            {
                // The process id is compared as text, so "0042" does not match id 42.
                if (args[1].Equals(Convert.ToString(processlist[i].Id)))
                {
                    Console.WriteLine("Found the process!!!!!!");
                    // 1 means found and 0 means not found, the reverse of the usual success
                    // convention.
                    return 1;
                }
            } // for i <processlist
            Console.WriteLine("DID NOT FIND the process!!!!!!");
            return 0;
        } // process Check


        public static int doProcessKill(string[] args)
        {
            Console.WriteLine("In process kill");
            // The process is found by doProcessCheck's text comparison, then killed; 1 means
            // killed and 0 means not found.
            if (doProcessCheck(args) == 1)
            {
                Process.GetProcessById(Convert.ToInt32(args[1])).Kill();
                Console.WriteLine("Killed the process!!!!!!");
                return 1;
            }
            return 0;
        }


        public static void deletePath(string sourceFolder, string[] args)
        {
            string originalPath = args[1];
            string currentDir = args[2];

            // If "swsetup" is missing, index is -1 and Substring throws, which ends in the error
            // log.
            int swsetupIndex = originalPath.ToLower().IndexOf("swsetup");
            // For example, "D:\swsetup\app\setup.exe" yields "C:\swsetup\app\setup.exe", and the
            // next step cuts it back to "C:\swsetup\app".
            string newpath = sourceFolder + originalPath.Substring(swsetupIndex, originalPath.Length - swsetupIndex);

            string parentFolder = newpath.Substring(0, newpath.LastIndexOf("\\"));
            writeToFile(parentFolder, args);
        }
    }
}
