/*
 * Pulls a file out of a binary container stream. It checks a four-byte signature, walks a fixed
 * header and skips one length-prefixed section. It then writes the next length-prefixed section to
 * "<name>.kdx" inside a target folder. The Read* helpers each take a fixed number of bytes from
 * the current position, so ExportKdxFromKdxo must call them in exactly the header's field order.
 * The class also offers a file-readability probe and a plain stream-to-stream copy.
 */
using System;
using System.IO;
using System.Text;

namespace RalteTec.WpfForm.OLE
{
    public class OLEFileTool
    {
        /// <summary>
        /// Returns true only when the file exists and can be opened with FileMode.Open as a
        /// readable stream; any exception, such as a locked file or denied access, is written to
        /// the console and yields false.
        /// </summary>
        public static bool IsFileCanRead(string path_to_file)
        {
            bool ret;
            try
            {
                if (File.Exists(path_to_file))
                {
                    FileStream fileStream = new FileStream(path_to_file, FileMode.Open);
                    ret = fileStream.CanRead;
                    fileStream.Close();
                    fileStream.Dispose();
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                ret = false;
                Console.WriteLine("IsFileCanRead got exception:"+ e.Message);
            }
            return ret;
        }
        /// <summary>
        /// Returns "" when the stream is null or unreadable, when the signature differs, when the
        /// second section's length is zero or negative, or when the name resolves outside the
        /// folder; otherwise it returns the output path, even if the created file was not writable.
        /// </summary>
        public static string ExportKdxFromKdxo(Stream stream, string folder)
        {
            if (stream != null && stream.CanRead)
            {
                // Parsing begins at offset 0 whatever the stream's earlier position, so the stream
                // must support seeking.
                stream.Seek(0, SeekOrigin.Begin);
                byte[] header_tag = new byte[4];
                stream.Read(header_tag, 0, header_tag.Length);
                if (header_tag[0] == 0x01 && header_tag[1] == 0x34 && header_tag[2] == 0x17 && header_tag[3] == 0x37)
                {
                    // These 8-byte and 4-byte header fields are read only to advance the position;
                    // their values are discarded.
                    ReadLong(stream);
                    ReadInt(stream);
                    // The 32-byte name field is read as one char per byte, and trailing zero
                    // padding is trimmed from the file name.
                    string name = ReadString(stream, 32).TrimEnd('\0');
                    // After the name come one byte, a 6-byte gap, a short and then the 8-byte
                    // length of the first section.
                    ReadByte(stream);
                    stream.Seek(6, SeekOrigin.Current);
                    ReadShort(stream);
                    long kdxLen = ReadLong(stream);
                    // Skipping the first section, another 6-byte gap and a short leaves the
                    // position at the second section's 8-byte length, followed by that section's
                    // bytes.
                    stream.Seek(kdxLen, SeekOrigin.Current);
                    stream.Seek(6, SeekOrigin.Current);
                    ReadShort(stream);
                    long kdoLen = ReadLong(stream);

                    if (kdoLen > 0)
                    {
                        string fileName = name + ".kdx";
                        string filePathToExported = Path.Combine(folder, fileName);
                        // The containment check runs before any directory or file is created, so a
                        // name such as "..\x" writes nothing.
                        if (!IsPathInsideFolder(folder, filePathToExported))
                        {
                            Console.WriteLine("Kdx file name is not inside the export folder.");
                            return "";
                        }
                        if(!Directory.Exists(folder))
                        {
                            Directory.CreateDirectory(folder);
                        }
                        FileStream fileStream = new FileStream(filePathToExported, FileMode.Create);
                        if (fileStream.CanWrite)
                        {
                            fileStream.Seek(0, SeekOrigin.Begin);
                            int buffer_size = 1024;
                            long write_length = 0;
                            // Full 1024-byte blocks are copied while another whole block still
                            // fits below kdoLen, and the rest goes in one tail read. For kdoLen
                            // 2500: two blocks (2048), then a 452-byte tail. For kdoLen 2048: one
                            // block, then a 1024-byte tail.
                            while (write_length + buffer_size < kdoLen)
                            {
                                byte[] buffer_data = new byte[buffer_size];
                                stream.Read(buffer_data, 0, buffer_size);
                                fileStream.Write(buffer_data, 0, buffer_size);
                                write_length += buffer_size;
                            }
                            if(write_length < kdoLen)
                            {
                                long copyLen = kdoLen - write_length;
                                byte[] buffer_data = new byte[copyLen];
                                stream.Read(buffer_data, 0, (int)copyLen);
                                fileStream.Write(buffer_data, 0, (int)copyLen);
                            }
                            fileStream.Flush();
                        }
                        else
                        {
                            Console.WriteLine("Can't write kdx file.");
                        }
                        // Disposing also closes the output file.
                        fileStream.Dispose();
                        return filePathToExported;
                    }
                }
            }
            return "" ;
        }
        private static bool IsPathInsideFolder(string folder, string path)
        {
            // Appending a separator keeps a sibling folder with the same prefix, such as "out2"
            // beside "out", from matching; the comparison ignores case.
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Copy data to destination
        /// </summary>
        public static bool FlushData(Stream source, Stream dest, int bufferSize)
        {
            try
            {
                byte[] buffer = new byte[bufferSize];
                int read;
                while ((read = source.Read(buffer, 0, bufferSize)) >0)
                {
                    dest.Write(buffer, 0, read);
                }
                return true;
            }
            catch(Exception e)
            {
                Console.WriteLine("FlushData Got Exception:" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// The numeric readers decode their bytes with BitConverter in the machine's byte order.
        /// </summary>
        public static byte ReadByte(Stream source)
        {
            return ReadBytes(source, 1)[0];
        }

        public static short ReadShort(Stream source)
        {
            return BitConverter.ToInt16(ReadBytes(source, 2), 0);
        }

        public static int ReadInt(Stream source)
        {
            return BitConverter.ToInt32(ReadBytes(source, 4), 0);
        }
        public static long ReadLong(Stream source)
        {
            return BitConverter.ToInt64(ReadBytes(source, 8), 0);
        }

        /// <summary>
        /// Uses a single Read call, so any bytes the stream does not supply stay zero in the
        /// returned buffer.
        /// </summary>
        public static byte[] ReadBytes(Stream source, int size)
        {
            byte[] buffer = new byte[size];
            source.Read(buffer, 0, size);
            return buffer;
        }
        /// <summary>
        /// Each byte becomes the char with the same code (0–255), so no text encoding is applied
        /// and zero bytes are kept as '\0'.
        /// </summary>
        public static string ReadString(Stream source, int size)
        {
            byte[] buffer = new byte[size];
            source.Read(buffer, 0, size);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in buffer)
            {
                stringBuilder.Append((char)b);
            }
            return stringBuilder.ToString();
        }
    }
}
