/*
 * Reads big-endian 32-bit numbers from a BinaryReader and converts strings to and from
 * fixed-length byte arrays. Each read method takes four bytes, reverses them and hands them to
 * BitConverter, while the string pair pads or decodes plain byte buffers.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;


namespace DalraTra.Classes.Utils
{
    public class BinaryUtils
    {       
        public static float ReadSingle32(BinaryReader br)
        {
            byte[] bytes = new byte[4];

            br.Read(bytes, 0, 4);
            // Reversing puts the stored most-significant-first bytes into the order BitConverter
            // expects on a little-endian host.
            Array.Reverse(bytes);

            return BitConverter.ToSingle(bytes, 0);
        }

        public static int ReadInt32(BinaryReader br)
        {
            byte[] bytes = new byte[4];

            br.Read(bytes, 0, 4);
            Array.Reverse(bytes);

            return BitConverter.ToInt32(bytes, 0);
        }

        public static uint ReadUInt32(BinaryReader br)
        {
            byte[] bytes = new byte[4];

            br.Read(bytes, 0, 4);
            Array.Reverse(bytes);

            return BitConverter.ToUInt32(bytes, 0);
        }

        public static byte[] StringToBytes(string str, int len)
        {
            byte[] bytes = new byte[len];
            var chars = str.ToCharArray();

            // Writes exactly len bytes: longer strings are cut and shorter ones are zero-filled,
            // so "AB" with len 4 gives 65, 66, 0, 0.
            for (int i = 0; i < len; i++)
            {
                if (i < chars.Length)
                    bytes[i] = Convert.ToByte(chars[i]);
                else
                    bytes[i] = 0;
            }

            return bytes;
        }

        public static string BytesToString(byte[] bytes)
        {
            // Zero padding is not stripped here; it decodes to '\0' characters in the result.
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
    }
}
