using System;
using System.IO;
using System.Text;
using RalteTec.Config;

namespace RalteTec.WpfForm.OLE
{
    public class KDXODefine
    {
        /// <summary>
        /// 预览图类型
        /// </summary>
        public enum KDXO_PREVIEW_TYPE : short
        {
            EMF = 1,
            PNG = 2
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public enum KDXO_DATA_TYPE : short
        {
            KDX = 1
        }

        /// <summary>
        /// 当前使用的预览图类型
        /// </summary>
        public const KDXO_PREVIEW_TYPE PREVIEW_TYPE_CURRENT = KDXO_PREVIEW_TYPE.EMF;
    }

    public class KDXOExtDefine
    {
        public const string EMF = ".emf";
        public const string KDX = ".kdx";
    }

    /// <summary>
    /// .kdxo对象文件：标记01 34 17 37，文件总长(long)，版本(int)，32字节名称，段数(byte)，
    /// 然后是预览图段和数据段，每段为6字节段标记、类型(short)、长度(long)和内容。
    /// OLEFileTool.ExportKdxFromKdxo按同一格式读取
    /// </summary>
    public class KdxObjStream
    {
        /// <summary>
        /// Must match the four bytes ExportKdxFromKdxo compares literally, or files written here
        /// stop exporting.
        /// </summary>
        private static readonly byte[] HeaderTag = { 0x01, 0x34, 0x17, 0x37 };
        private const int NameLength = 32;

        private FileStream stream;
        private string name;
        private short previewType;
        private byte[] preview = new byte[0];
        private short dataType;
        private byte[] data = new byte[0];

        /// <summary>
        /// 打开已有的kdxo文件
        /// </summary>
        public KdxObjStream(string kdxoPath)
        {
            stream = new FileStream(kdxoPath, FileMode.Open, FileAccess.ReadWrite);
            byte[] tag = OLEFileTool.ReadBytes(stream, HeaderTag.Length);
            if (tag[0] != HeaderTag[0] || tag[1] != HeaderTag[1] || tag[2] != HeaderTag[2] || tag[3] != HeaderTag[3])
            {
                // The handle is released before throwing, since the caller never gets an object to
                // Close.
                stream.Dispose();
                throw new InvalidDataException("Not a kdxo file: " + kdxoPath);
            }
            // Total length and version are skipped without checking.
            OLEFileTool.ReadLong(stream);
            OLEFileTool.ReadInt(stream);
            name = OLEFileTool.ReadString(stream, NameLength).TrimEnd('\0');
            // The section count is skipped; exactly two sections are always read, preview first.
            OLEFileTool.ReadByte(stream);
            (previewType, preview) = ReadSection(stream);
            (dataType, data) = ReadSection(stream);
        }

        /// <summary>
        /// 由预览图和kdx文件新建kdxo文件，Flush后写入
        /// </summary>
        public KdxObjStream(string uuid, string emfPath, string kdxPath, string kdxoPath)
        {
            name = uuid;
            previewType = (short)KDXODefine.PREVIEW_TYPE_CURRENT;
            preview = File.ReadAllBytes(emfPath);
            dataType = (short)KDXODefine.KDXO_DATA_TYPE.KDX;
            data = File.ReadAllBytes(kdxPath);
            // FileMode.Create empties an existing file here, before Flush writes anything.
            stream = new FileStream(kdxoPath, FileMode.Create, FileAccess.ReadWrite);
        }

        /// <summary>
        /// 对象被激活时使用的目录（以对象名称命名）
        /// </summary>
        public string GetActiveFolderPath()
        {
            string folder = Path.Combine(PathConfig.OleNewDataPathActived, name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public void WritePreview(KDXODefine.KDXO_PREVIEW_TYPE type, string imagePath)
        {
            previewType = (short)type;
            preview = File.ReadAllBytes(imagePath);
        }

        public void WriteRawData(KDXODefine.KDXO_DATA_TYPE type, string filePath)
        {
            dataType = (short)type;
            data = File.ReadAllBytes(filePath);
        }

        /// <summary>
        /// 导出kdx数据到目录，返回kdx文件路径（不写kdxo文件）
        /// </summary>
        public string ExportKdxData(string folder)
        {
            // Export reads the file from its start, so a preview or data replaced since the last
            // Flush is not seen.
            return OLEFileTool.ExportKdxFromKdxo(stream, folder);
        }

        public void Flush()
        {
            byte[] nameBytes = new byte[NameLength];
            // Each char keeps only its low byte; names past 32 chars are cut and shorter ones stay
            // zero-padded, which the reader trims.
            for (int i = 0; i < NameLength && i < name.Length; i++)
            {
                nameBytes[i] = (byte)name[i];
            }
            // The fixed part is 4+8+4+32+1 = 49 bytes plus two 16-byte section headers, 81 in all;
            // a 1000-byte preview and 2000-byte data give 3081.
            long total = HeaderTag.Length + 8 + 4 + NameLength + 1 + 2 * (6 + 2 + 8) + preview.Length + data.Length;

            // Truncating first keeps a shorter rewrite from leaving old bytes at the end.
            stream.SetLength(0);
            stream.Write(HeaderTag, 0, HeaderTag.Length);
            Write(BitConverter.GetBytes(total));
            Write(BitConverter.GetBytes(1));
            Write(nameBytes);
            stream.WriteByte(2);
            // Both tags are six ASCII chars, matching the 6 bytes ReadSection skips; the order
            // matters because export writes out only the second section.
            WriteSection("PREVEW", previewType, preview);
            WriteSection("RAWDAT", dataType, data);
            stream.Flush();
        }

        public void Close()
        {
            stream?.Dispose();
            stream = null;
        }

        private static (short, byte[]) ReadSection(Stream source)
        {
            source.Seek(6, SeekOrigin.Current);
            short type = OLEFileTool.ReadShort(source);
            long length = OLEFileTool.ReadLong(source);
            return (type, OLEFileTool.ReadBytes(source, (int)length));
        }

        private void WriteSection(string sectionTag, short type, byte[] content)
        {
            Write(Encoding.ASCII.GetBytes(sectionTag));
            Write(BitConverter.GetBytes(type));
            Write(BitConverter.GetBytes((long)content.Length));
            Write(content);
        }

        private void Write(byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
