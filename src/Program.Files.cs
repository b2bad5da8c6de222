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
    partial class Program
    {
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
        /// <summary>
        /// Replaces the whole output file with text, with no trailing newline.
        /// </summary>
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
