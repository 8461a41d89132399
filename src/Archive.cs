/*
 * Packs the non-empty top-level files of a folder into one archive: an ASCII magic, a 32-bit entry
 * count, one 128-byte index record per file, then the file bytes. Index offsets are counted from
 * the start of the data section, so both loops must walk the same list in the same order.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace BGI_Pack_Tool;

internal static class Archive
{
    /// <summary>
    /// Create archive
    /// </summary>
    /// <param name="filePath">Path of the archive file to create</param>
    /// <param name="folderPath">Folder path, whose containing files will be store in the archive</param>
    public static void Create(string filePath, string folderPath)
    {
        using Stream arcStream = File.Create(filePath);
        using BinaryWriter arcWriter = new BinaryWriter(arcStream);
        // Write header
        byte[] magic = Encoding.ASCII.GetBytes("BURIKO ARC20");
        arcWriter.Write(magic);

        List<Entry> entries = [];
        foreach (string entryPath in Directory.EnumerateFiles(folderPath))
        {
            FileInfo fileInfo = new FileInfo(entryPath);
            // Names of 96 UTF-8 bytes or more are skipped so the name can fit its 96-byte field.
            // Files over 4 GiB make Convert.ToUInt32 throw.
            if (fileInfo.Length == 0 || Encoding.UTF8.GetByteCount(fileInfo.Name) >= 96)
                continue;
            Entry entry = new Entry
            {
                Path = entryPath,
                Name = fileInfo.Name,
                Size = Convert.ToUInt32(fileInfo.Length),
            };
            entries.Add(entry);
        }

        // Write file count
        arcWriter.Write(entries.Count);

        uint cumSize = 0;

        // file name Unicode、offset、file size、zero and unknown fields
        foreach (var entry in entries)
        {
            byte[] nameBytes = Encoding.UTF8.GetBytes(entry.Name);
            arcWriter.Write(nameBytes);

            // For example, "a.txt" takes 5 bytes and is followed by 91 zero bytes.
            int padding = 96 - nameBytes.Length;
            if (padding > 0)
            {
                arcWriter.Write(new byte[padding]);
            }

            arcWriter.Write(cumSize);
            arcWriter.Write(entry.Size);

            // Six zero Int32s complete the record: 96 + 4 + 4 + 24 = 128 bytes.
            arcWriter.Write(0);
            arcWriter.Write(0);
            arcWriter.Write(0);
            arcWriter.Write(0);
            arcWriter.Write(0);
            arcWriter.Write(0);

            cumSize += entry.Size;
        }

        // Write file data
        foreach (var entry in entries)
        {
            // Files are written in index order, so each one starts at its recorded offset.
            byte[] buffer = File.ReadAllBytes(entry.Path);
            arcWriter.Write(buffer);
        }
        arcWriter.Flush();
    }

    // Struct for file entry
    private struct Entry
    {
        public string Path;
        public string Name;
        public uint Size;
    }
}
