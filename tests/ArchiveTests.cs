using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace BGI_Pack_Tool.Tests;

public class ArchiveTests
{
    private readonly string root = Directory.CreateTempSubdirectory().FullName;

    private string NewFolder(string name, params (string Name, int Size)[] files)
    {
        string folder = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
        foreach (var (fileName, size) in files)
            File.WriteAllBytes(Path.Combine(folder, fileName), Enumerable.Repeat((byte)size, size).ToArray());
        return folder;
    }

    /// <summary>
    /// Checks the archive's layout against the folder's files and returns the names in table order
    /// </summary>
    private List<string> ReadNames(string arcName, string folder)
    {
        byte[] arc = File.ReadAllBytes(Path.Combine(root, arcName));
        Assert.Equal("BURIKO ARC20", Encoding.ASCII.GetString(arc, 0, 12));
        int count = BitConverter.ToInt32(arc, 12), dataStart = 16 + 128 * count, offset = 0;
        List<string> names = [];
        for (int record = 16; record < dataStart; record += 128)
        {
            string name = Encoding.UTF8.GetString(arc, record, 96).TrimEnd('\0');
            int size = BitConverter.ToInt32(arc, record + 100);
            Assert.Equal(offset, BitConverter.ToInt32(arc, record + 96));
            Assert.Equal(new byte[24], arc[(record + 104)..(record + 128)]);
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, name)), arc[(dataStart + offset)..(dataStart + offset + size)]);
            offset += size;
            names.Add(name);
        }
        Assert.Equal(dataStart + offset, arc.Length);
        return names;
    }

    [Fact]
    public void MainPacksFolderGivenWithTrailingSeparatorIntoArchiveBesideIt()
    {
        string folder = NewFolder("Voice Data", ("ten.bin", 10), ("twenty.bin", 20));
        Program.Main([folder + Path.DirectorySeparatorChar]);
        Assert.Equal(["ten.bin", "twenty.bin"], ReadNames("Voice Data.arc", folder).Order());
    }

    [Fact]
    public void CreateSkipsEmptyFilesAndNamesOf96Utf8Bytes()
    {
        string kept = new string('あ', 31) + "aa";
        string folder = NewFolder("sys", ("empty.bin", 0), (new string('あ', 32), 5), (kept, 5));
        Archive.Create(Path.Combine(root, "sys.arc"), folder);
        Assert.Equal([kept], ReadNames("sys.arc", folder));
    }

    [Fact]
    public void MainSkipsMissingPathAndFileButPacksFolderAfterThem()
    {
        string folder = NewFolder("sys", ("a.bin", 3));
        File.WriteAllText(Path.Combine(root, "file.txt"), "x");
        Program.Main([Path.Combine(root, "missing"), Path.Combine(root, "file.txt"), folder]);
        Assert.False(File.Exists(Path.Combine(root, "missing.arc")));
        Assert.False(File.Exists(Path.Combine(root, "file.txt.arc")));
        Assert.Equal(["a.bin"], ReadNames("sys.arc", folder));
    }
}
