/*
 * Coordinates the files this program shares with the external OLE object program, all under
 * folders from PathConfig. Copy blocks overlapping calls with a static flag and delegates
 * packaging to KDXOUtil. Change re-renders a drawing's JSON to an image and updates that file's
 * record in a JSON list at OleDataPath. It also writes a per-record ".dat" flag of "1" or "0".
 * CloseAll writes stop signals, empties the record list and overwrites then deletes files in the
 * OLE, temp and thumb folders. It keeps only the file that CreateTempRalteTecPath writes with the
 * executable's path.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.PublicClass;
using TalleFen;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Diagnostics;
using System.Linq;

namespace RalteTec.WpfForm.OLE
{
    public class OLEUtil
    {
        /// <summary>
        /// Set for the whole of Copy, so a call that arrives while one is in progress returns at
        /// once without doing anything.
        /// </summary>
        public static bool IsCopying = false;

        /// <summary>
        /// Writes "1" into RalteTecPc.dat as a stop signal and creates the folder first if needed.
        /// </summary>
        public static void StopOLE()
        {
            if (!Directory.Exists(PathConfig.OleCopyDataFolderPath))
            {
                Directory.CreateDirectory(PathConfig.OleCopyDataFolderPath);
            }
            // The writer is opened without append, so each call replaces the file's content with
            // "1".
            using (StreamWriter sw = new StreamWriter(Path.Combine(PathConfig.OleCopyDataFolderPath, "RalteTecPc.dat")))
            {
                sw.Write("1");
            }
        }

        public static void Copy(string json)
        {

            Stopwatch sw = new Stopwatch();
            sw.Start();


            // An ignored call returns before anything is logged.
            if (IsCopying) return;

            IsCopying = true;

            // The flag is reset after the try, so a failed copy does not block later ones.
            try
            {
                KDXOUtil.ExecKDXO(json);

            }
            catch (Exception ex)
            {
                Console.WriteLine("Copy KDX Got Exception:" + ex.Message);
            }

            IsCopying = false;
            sw.Stop();
            var ts = sw.Elapsed;
            Console.WriteLine("=========================================");
            Console.WriteLine("复制代码总执行时间：{0}(毫秒)", ts.TotalMilliseconds);
        }

        public static void Change(string json, string filePath, bool close)
        {
            string image64 = "";
            // The file name without extension is the record key and the .dat name, so
            // "C:\x\abc.kdx" uses "abc".
            string fileId = Path.GetFileNameWithoutExtension(filePath);
            // A temporary palette with the current palette's format is created for this render and
            // passed to Draw.
            string paletteId = CoreImagePaletteUtil.GenerateImagePalette(new KDImageCanvas(), KDPaletteUtil.GetFormatValue(RalteTecPalette.Instance.Pid), 0f, 0f);
            KDImageResult kdImageResult = CoreImagePaletteUtil.Draw(json, KDPaletteUtil.GetFormatValue(RalteTecPalette.Instance.Pid), paletteId);
            // When the drawing has no options, the blank placeholder PNG data URI is used instead
            // of rendering.
            if (kdImageResult.Options.Count <= 0)
            {
                image64 = OleSpecialFileData.blankBase64;
            }
            else
            {
                IExportFactory exportObj = new ExportFactory().Create(ExportFactory.ExportType.OLE);
                // Width and height add the frame's two edges; with left 10 and right 200 the width
                // is 210.
                Size size = new Size()
                {
                    Height = kdImageResult.Frame.bottom + kdImageResult.Frame.top,
                    Width = kdImageResult.Frame.right + kdImageResult.Frame.left
                };

                exportObj.Draw(size, kdImageResult.Options, false);
                // The export writes a JPEG with a random name into OlePath at 96 dpi, and its
                // return value becomes the record's image data.
                image64 = exportObj.Close(size, 96, Path.Combine(PathConfig.OlePath, Guid.NewGuid().ToString("n") + ".jpg"), 1);

                CoreImagePaletteUtil.DeleteImagePalette(paletteId);
            }

            if (!Directory.Exists(PathConfig.OlePath))
            {
                Directory.CreateDirectory(PathConfig.OlePath);
            }
            string SrcDir = Path.GetDirectoryName(filePath);

            // GetDirectoryName gives null or "" for a root or bare name, and then no record is
            // updated.
            WriteOLELog(SrcDir);
            if (string.IsNullOrEmpty(SrcDir))
            {
                return;
            }
            WriteOLELog(PathConfig.OlePath);
            string destName = Path.Combine(PathConfig.OlePath, Path.GetFileName(filePath));
            // The record is updated only when a file of the same name already exists in OlePath;
            // otherwise the rendered image is discarded.
            if (!File.Exists(destName))
            {
                return;
            }
            string kingFilePath = filePath;
            string kingStr64 = image64;
            string dataPath = PathConfig.OleDataPath;
            var data = new System.Collections.Generic.List<OLEDataModel>();
            // A missing data file is created holding the serialized empty list, so later reads
            // always find a file.
            if (!File.Exists(dataPath))
            {
                TextFileHelper.WriteFile(dataPath, JsonHelper.Serializer(data));
            }
            else
            {
                data = JsonHelper.Deserializer<System.Collections.Generic.List<OLEDataModel>>(TextFileHelper.ReadFile(dataPath));
            }
            // Ids are matched exactly and the first match wins; a missing Id adds a new record.
            var oleData = data.FirstOrDefault(s => s.Id == fileId);
            if (oleData == null)
            {
                oleData = new OLEDataModel();
                // A new record takes the file name without extension as its Id.
                oleData.Id = fileId;
                data.Add(oleData);
            }
            // KingStr holds the whole text content of the source file, replacing any earlier
            // value.
            oleData.KingStr = TextFileHelper.ReadFile(kingFilePath);
            oleData.Base64 = kingStr64;


            // The flag file is overwritten with "1" when close is true and "0" otherwise, before
            // the record list is saved.
            using (StreamWriter sw = new StreamWriter(Path.Combine(PathConfig.OlePath, oleData.Id + ".dat")))
            {
                sw.Write(close ? "1" : "0");
            }

            TextFileHelper.WriteFile(dataPath, JsonHelper.Serializer(data));
            WriteOLELog(PathConfig.OlePath);
        }

        public static void WriteOLELog(string text)
        {
            // The log is opened in append mode and created if missing; OlePath must already exist.
            using (StreamWriter sw = new StreamWriter(Path.Combine(PathConfig.OlePath, "ole.log"), true))
            {
                sw.WriteLine(text);
            }
        }

        public static void CloseAll()
        {
            try
            {
                // Order: global stop signal, then a "1" flag for each known record, then the
                // record list is emptied, then files are wiped.
                StopOLE();

                var data = new System.Collections.Generic.List<OLEDataModel>();

                string dataPath = PathConfig.OleDataPath;

                if (!File.Exists(dataPath))
                {
                    TextFileHelper.WriteFile(dataPath, JsonHelper.Serializer(data));
                }
                else
                {
                    data = JsonHelper.Deserializer<System.Collections.Generic.List<OLEDataModel>>(TextFileHelper.ReadFile(dataPath));
                }

                foreach (var d in data)
                {
                    using (StreamWriter sw = new StreamWriter(Path.Combine(PathConfig.OlePath, d.Id + ".dat")))
                    {
                        sw.Write("1");
                    }
                }

                // The list is reset even when it was just created empty above.
                TextFileHelper.WriteFile(dataPath, "[]");
                foreach (var item in Directory.GetFiles(PathConfig.OlePath))
                {
                    try
                    {
                        // An exact string match keeps the file holding the executable path, which
                        // is the only file spared in OlePath.
                        if (item == PathConfig.OleRalteTecPath)
                        {
                            continue;
                        }
                        // Each file is handled in its own try, so one failure does not stop the
                        // others from being wiped.
                        WipeFile(item);
                    }
                    catch (Exception)
                    {
                    }
                }

                string tempPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "temp");
                if (Directory.Exists(tempPath))
                {
                    foreach (var item in Directory.GetFiles(tempPath))
                    {
                        try
                        {
                            WipeFile(item);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                string thumbPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "thumb");
                if (Directory.Exists(thumbPath))
                {
                    foreach (var item in Directory.GetFiles(thumbPath))
                    {
                        try
                        {
                            WipeFile(item);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static void WipeFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    // Clearing attributes such as read-only lets the file be opened for writing
                    // and deleted.
                    File.SetAttributes(fileName, FileAttributes.Normal);
                    // The overwrite count is rounded up to whole 512-byte blocks; a 1000-byte file
                    // gets 2 blocks, or 1024 random bytes, and an empty file gets none.
                    double ms = Math.Ceiling(new FileInfo(fileName).Length / 512.0d);
                    byte[] buffer = new byte[512];
                    RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider();
                    // FileShare.ReadWrite lets the file be opened even while other handles have it
                    // open for reading or writing.
                    FileStream x = new FileStream(fileName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                    x.Position = 0;
                    for (int i = 0; i < ms; i++)
                    {
                        rand.GetBytes(buffer);
                        x.Write(buffer, 0, buffer.Length);
                    }
                    // After the random overwrite the length is cut to zero before closing.
                    x.SetLength(0);
                    x.Close();
                    // All three timestamps are set to one fixed value before the file is deleted.
                    DateTime t = new DateTime(2037, 1, 1, 0, 0, 0);
                    File.SetCreationTime(fileName, t);
                    File.SetLastAccessTime(fileName, t);
                    File.SetLastWriteTime(fileName, t);
                    File.Delete(fileName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records the running executable's path in OleRalteTecPath and creates the folder first if
        /// needed.
        /// </summary>
        public static void CreateTempRalteTecPath()
        {
            // The file is overwritten on each call, and CloseAll never wipes it.
            string ralteTecPath = System.Windows.Forms.Application.ExecutablePath;
            if (!Directory.Exists(PathConfig.OlePath))
            {
                Directory.CreateDirectory(PathConfig.OlePath);
            }
            using (StreamWriter sw = new StreamWriter(PathConfig.OleRalteTecPath))
            {
                sw.Write(ralteTecPath);
            }
        }
    }
}
