/*
 * Reads the symbol names from the symbols.sel file in a folder and returns an empty list if that
 * file does not exist. The folder path must end with a separator.
 */
namespace DalraTra.Classes.Utils
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    internal class MT4Utils
    {
        public static List<string> GetSymbols(string hstFolder)
        {
            List<string> symbols = new List<string>();

            string filePath = hstFolder + "symbols.sel";
            if (File.Exists(filePath))
            {
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(filePath)))
                {
                    using (BinaryReader br = new BinaryReader(stream))
                    {
                        // read header
                        if (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            int ver = BinaryUtils.ReadInt32(br); // version
                        }

                        // Each record gives a 12-byte name with its zero padding trimmed, then 116
                        // bytes are skipped. ReadBytes returns fewer bytes at the end of the file,
                        // so a short final record still adds a name.
                        while (br.BaseStream.Position < br.BaseStream.Length)
                        {
                            string symbolName = BinaryUtils.BytesToString(br.ReadBytes(12));
                            symbols.Add(symbolName.Trim('\0'));

                            // go to next position
                            if (br.BaseStream.Position < br.BaseStream.Length)
                            {
                                br.ReadBytes(116);
                            }
                        }
                    }
                }
            }

            return symbols;
        }

    }
}
