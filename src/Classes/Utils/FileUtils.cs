/*
 * Static file helpers that share no state: delete a file quietly, total the sizes of files that
 * GeneralUtils.GetFilesInFolder returns, compute a CRC32 over the joined contents of a folder's
 * "_ticks" files, and strip invalid characters from a file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalraTra.Classes.Utils
{
    public class FileUtils
    {
        public static void DeleteFile(string path)
        {
            // A missing file is skipped, and any exception from Delete is swallowed, so the caller
            // never learns whether the file is gone.
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception)
                {

                }
            }
        }

        public static long FolderFilesSize(string path)
        {
            long size = 0;
            List<string> files = GeneralUtils.GetFilesInFolder(path, null, null);

            for (int i = 0; i < files.Count; i++)
            {
                FileInfo fi = new FileInfo(files[i]);
                size += fi.Length;
            }

            return size;
        }

        public static uint CRC32Folder(string path)
        {
            // Only top-level files are read, not subfolders.
            string[] files = Directory.GetFiles(path);

            // Sorting fixes the order of the joined bytes, so the same files give the same
            // checksum.
            Array.Sort(files);

            byte[] bytes = new byte[0];

            for (int i = 0; i < files.Length; i++)
            {
                if (Path.GetFileName(files[i]).Contains("_ticks"))
                {
                    byte[] newbytes = File.ReadAllBytes(files[i]);
                    byte[] combined = new byte[bytes.Length + newbytes.Length];
                    Buffer.BlockCopy(bytes, 0, combined, 0, bytes.Length);
                    Buffer.BlockCopy(newbytes, 0, combined, bytes.Length, newbytes.Length);
                    bytes = combined;
                }
            }

            // If no file name contains "_ticks", this is the CRC of an empty array.
            return Force.Crc32.Crc32Algorithm.Compute(bytes);
        }

        public static string MakeSafeFileName(string fileName)
        {
            var invalid = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            // Splitting on every invalid character and joining the pieces removes those
            // characters, so "a/b.txt " becomes "ab.txt".
            return string.Concat(fileName.Split(invalid.ToCharArray())).Trim();
        }
    }
}
