using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DalraTra.Classes.Utils
{
    /// <summary>
    /// Directory links. On this OS a directory link is a symbolic link, made through libc. Paths
    /// may use backslashes; they are turned into '/' before the system calls.
    /// </summary>
    public static class JunctionPoint
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlink(string path);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        /// <summary>
        /// True only when path is a symbolic link that leads to a directory.
        /// </summary>
        public static bool Exists(string path)
        {
            string linkPath = ToNativePath(path);
            return IsLink(linkPath) && Directory.Exists(linkPath);
        }

        /// <summary>
        /// Makes link a symbolic link to target. An existing empty folder or link at link is
        /// replaced when overwrite is set. Throws IOException when target is not a directory, when
        /// something is in the way, or when the link cannot be made.
        /// </summary>
        public static void Create(string link, string target, bool overwrite)
        {
            string linkPath = ToNativePath(link);
            string targetPath = ToNativePath(target);

            if (!Directory.Exists(targetPath))
            {
                throw new IOException("Target path does not exist or is not a directory: " + targetPath);
            }

            if (IsLink(linkPath))
            {
                if (!overwrite)
                {
                    throw new IOException("Link already exists and overwrite is false: " + linkPath);
                }
                if (unlink(linkPath) != 0)
                {
                    throw new IOException("Unable to remove link " + linkPath + " (errno " + Marshal.GetLastWin32Error() + ")");
                }
            }
            else if (Directory.Exists(linkPath))
            {
                if (!overwrite)
                {
                    throw new IOException("Directory already exists and overwrite is false: " + linkPath);
                }
                // Not recursive: a folder that still holds files is not replaced.
                Directory.Delete(linkPath, false);
            }
            else if (File.Exists(linkPath))
            {
                throw new IOException("A file is in the way of the link: " + linkPath);
            }
            else
            {
                string? parent = Path.GetDirectoryName(linkPath);
                if (!string.IsNullOrEmpty(parent) && !Directory.Exists(parent))
                {
                    Directory.CreateDirectory(parent);
                }
            }

            if (symlink(targetPath, linkPath) != 0)
            {
                throw new IOException("Unable to create link " + linkPath + " to " + targetPath + " (errno " + Marshal.GetLastWin32Error() + ")");
            }
        }

        private static bool IsLink(string path)
        {
            byte[] buffer = new byte[4096];
            return readlink(path, buffer, (IntPtr)buffer.Length).ToInt64() >= 0;
        }

        private static string ToNativePath(string path)
        {
            return Path.GetFullPath(path.Replace('\\', '/')).TrimEnd('/');
        }
    }
}
