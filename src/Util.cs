using System.IO;

namespace BGI_Pack_Tool;

internal static class Util
{
    /// <summary>
    /// Return if path point to a folder
    /// </summary>
    /// <param name="path">Path</param>
    /// <returns>Path point to a folder</returns>
    public static bool PathIsFolder(string path)
    {
        // Returns true only when the path exists and is a folder.
        return Directory.Exists(path);
    }
}
