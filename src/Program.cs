/*
 * Acts on the first argument's switch and reports back through the process exit code. "/c" checks
 * whether a process id is running. "/m" copies a folder tree. "/f" searches a tree for Install.cmd
 * and writes its path to a file. "/d" rebuilds a setup path under C:\ and writes its parent folder
 * to a file. Both writers go through writeToFile, which treats args[2] as the output file.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace procIDStatus
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("args is:");
            for (int i = 0; i < args.Length; i++)
            {
                Console.WriteLine("args[" + i + "] is: " + args[i]);
            }
            // With fewer than two arguments the exit code is -1. If no switch matches, Main just
            // returns and the exit code is 0.
            if (args.Length > 1)
            {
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
                    findInstallCMD(args[1], args);
                    Environment.Exit(1);
                }
                else if (args[0].Contains("/d"))
                {
                    deletePath("C:\\", args);
                    Environment.Exit(1);
                }
            }
            else
            {
                Environment.Exit(-1);
            }
        }

        public static int doProcessCheck(string[] args)
        {
            Console.WriteLine("In process check");
            var processlist = Process.GetProcesses();
            Console.WriteLine("processlist is:");
            for (int i = 0; i < processlist.Length; i++)
            {
                Console.WriteLine("processlist[" + i + "] is: " + processlist[i].Id + " - " + processlist[i]);
            }

            for (int i = 0; i < processlist.Length; i++)
            {
                // Compares the id as text, so "042" never matches process 42. Returns 1 on the
                // first match and 0 when no process matches.
                if (args[1].Equals(Convert.ToString(processlist[i].Id)))
                {
                    Console.WriteLine("Found the process!!!!!!");
                    return 1;
                }
            }
            Console.WriteLine("DID NOT FIND the process!!!!!!");
            return 0;
        }

        public static int doProcessKill(string[] args)
        {
            return 0;
        }

        /// <summary>
        /// Recurses depth-first, copying the files at each level before descending into its
        /// subfolders. File.Copy does not overwrite, so an existing destination file throws.
        /// </summary>
        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }
            string[] files = Directory.GetFiles(sourceFolder);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                string dest = Path.Combine(destFolder, name);
                Console.WriteLine("Copying " + name + " to " + dest);
                File.Copy(file, dest);
            }
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = Path.GetFileName(folder);
                string dest = Path.Combine(destFolder, name);
                CopyFolder(folder, dest);
            }
        }
        public static void findInstallCMD(string sourceFolder, string[] args)
        {
            Console.WriteLine("Attempting to find: " + sourceFolder);
            string fileName = args[1];
            string textToWrite = args[2];

            // Each folder is searched for the exact, case-sensitive name Install.cmd. Every match
            // rewrites the output file, so the last one found in the recursive walk is the one
            // kept.
            string[] files = Directory.GetFiles(sourceFolder);

            for (int i = 0; i < files.Length; i++)
            {
                if (Path.GetFileName(files[i]).Equals("Install.cmd"))
                {

                    Console.WriteLine("Found path to install.cmd: " + Path.GetFullPath(files[i]));
                    writeToFile(Path.GetFullPath(files[i]), args);
                }
                
            }
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string fullPath = Path.GetFullPath(folder);
                findInstallCMD(fullPath, args);
            }
        }
        public static void deletePath(string sourceFolder, string[] args)
        {
            string originalPath = args[1];
            string textToWrite = args[2];


            // Takes the text from the first "swsetup", matched in any case, to the end and puts it
            // under C:\. For example, "D:\Temp\SWSetup\app\setup.exe" gives index 8 and
            // "C:\SWSetup\app\setup.exe", whose parent "C:\SWSetup\app" is written. If "swsetup"
            // is absent, the index is -1 and Substring throws.
            int swsetupIndex = originalPath.ToLower().IndexOf("swsetup");
            string newpath = sourceFolder + originalPath.Substring(swsetupIndex, originalPath.Length - swsetupIndex);

            string parentFolder = newpath.Substring(0, newpath.LastIndexOf("\\"));
            writeToFile(parentFolder, args);
        }
        public static void writeToFile(string text, string [] args)
        {
            Console.WriteLine("Writing " + text + " to file " + args[2]);
            // FileMode.Create replaces any existing file, so the file holds only this text.
            FileStream fs = new FileStream(args[2], FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(text);
            sw.Close();
        }
    }
}
