using System;
using System.Diagnostics;
using System.IO;

namespace procIDStatus
{
    /// <summary>
    /// Command dispatcher; the result is reported through the process exit code, and file output
    /// always goes to the path in args[2] via writeToFile.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // Fewer than two arguments exits with -1; the /m, /f, /d and /e branches also read
                // args[2] and throw if it is absent.
                if (args.Length > 1)
                {
                    // Each switch is matched with Contains, not equality, so any first argument
                    // holding "/c" takes this branch before later switches are tested.
                    if (args[0].Contains("/c"))
                    {
                        int x = doProcessCheck(args);
                        Environment.Exit(x);
                    }
                    else if (args[0].Contains("/k"))
                    {
                        int x = doProcessKill(args);
                        Environment.Exit(x);
                    }
                    else if (args[0].Contains("/m"))
                    {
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



            sr.Close();

           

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
            return 0;
        }


        public static void CopyFolder(string sourceFolder, string destFolder)
        {
            
            // Existing files in the destination make File.Copy throw, since it is called without
            // overwrite.
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);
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
            string currentDir = args[1];
            string filename = args[2];
            

            string[] files = Directory.GetFiles(sourceFolder);
            for (int k = 0; k < files.Length; k++)
            {
                 // The name match is case-sensitive.
                 if(Path.GetFileName(files[k]).Equals("Install.cmd"))
                 {
                     Console.WriteLine("Found path to install.cmd: "+ Path.GetFullPath(files[k]));
                     // Every match rewrites the output file from scratch, so when several
                     // Install.cmd files exist only the last one visited remains.
                     writeToFile(Path.GetFullPath(files[k]), args);
                     
                 }
                
            }

            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
               string name = Path.GetFullPath(folder);
               
                findInstallCMD(name, args);

            }
        }

        public static void deletePath(string sourceFolder, string[] args)
        {
            string recomendedPath = args[1];
            string currentDir = args[2];

            // If "swsetup" is missing, index is -1 and Substring throws, which ends in the error
            // log.
            int index = recomendedPath.ToLower().IndexOf("swsetup");
            // For example, "D:\swsetup\app\setup.exe" yields "C:\swsetup\app\setup.exe", and the
            // next step cuts it back to "C:\swsetup\app".
            string endpathname = sourceFolder + recomendedPath.Substring(index, recomendedPath.Length - index);

            string actualpathname = endpathname.Substring(0, endpathname.LastIndexOf("\\"));
            writeToFile(actualpathname, args);
        }



        /// <summary>
        /// Replaces the whole output file with text, with no trailing newline.
        /// </summary>
        public static void writeToFile(string text,string[] args)
        {
            Console.WriteLine("Writing " + text + " to file " + args[2]);
            FileStream fs = new FileStream(args[2], FileMode.Create,
                FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(text);
            sw.Close();
        }
    }
}
