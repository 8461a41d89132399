using System;
using System.IO;

namespace BGI_Pack_Tool;

internal static class Program
{
    /// <summary>
    /// Pack each folder named on the command line into an .arc archive beside it
    /// </summary>
    /// <param name="args">Folder paths</param>
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("Usage: BGI_Pack_Tool <folder> ...");
            return;
        }

        foreach (string path in args)
        {
            if (!Util.PathIsFolder(path))
            {
                Console.WriteLine($"Skipped, not a folder: {path}");
                continue;
            }
            // "Voice Data/" and "." name the folder itself, so the archive lands beside it
            string arcPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path)) + ".arc";
            Console.WriteLine($"Creating {arcPath}");
            Archive.Create(arcPath, path);
        }
    }
}
