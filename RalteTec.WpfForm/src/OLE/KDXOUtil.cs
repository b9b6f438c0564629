/*
 * Packages drawing JSON as a .kdxo file and hands it to the external RalteTecXObject program.
 * ExecKDXO makes a GUID-based path under the embed cache folder. CreateKDX then renders a preview
 * image and has the native data library convert the JSON into a KDX file. A KdxObjStream bundles
 * the id, image and KDX into the .kdxo, CallOleApp starts the external program on a background
 * thread, and the intermediate files are deleted. ParseKdxo2Kdx goes the other way, extracting KDX
 * data from a .kdxo into the active-data folder. Failures are caught and written to the console,
 * as are the timings of each step.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.Export;
using RalteTec.WpfForm.ExportPalette;
using RalteTec.WpfForm.PublicClass;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using TalleFen;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace RalteTec.WpfForm.OLE
{
    public class KDXOUtil
    {
        private static string CreateUUID()
        {
            // 生成标准的无分隔符格式 (32字符)
            // 输出示例：a1b2c3d4e5f6478990ab1234567890cd 
            return System.Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent folders, so callers can rely on the
        /// returned path existing.
        /// </summary>
        private static string CheckTempPathIfNotExistCreateIt()
        {
            string pOLEDataDirPath = PathConfig.OleNewDataPathEmbedd; //OLE缓存目录

            if (!Directory.Exists(pOLEDataDirPath))
            {
                Directory.CreateDirectory(pOLEDataDirPath);
            }

            return pOLEDataDirPath;
        }

        /// <summary>
        /// The image and KDX paths are built by appending an extension to path, so for ".../abc"
        /// they are sibling files named "abc" plus the extension, not files inside the "abc"
        /// folder; any exception returns (false, "", "").
        /// </summary>
        private static (bool Result, string KDXFilePath, string EmfFilePath) CreateKDX(string path, string json, KDXODefine.KDXO_PREVIEW_TYPE img_type)
        {
            Console.WriteLine("生成KDX开始");
            Stopwatch sw = new Stopwatch();
            sw.Start();


            string emfpath = KDXOExtDefine.EMF;
            string kdxpath = path + KDXOExtDefine.KDX;
            string emfpathreal = path + emfpath;

            try
            {
                // This folder is created even though both output files are written beside it;
                // ExecKDXO deletes it afterwards.
                string pTmpDirPath = path; 
                if (!System.IO.Directory.Exists(pTmpDirPath))
                {
                    System.IO.Directory.CreateDirectory(pTmpDirPath);
                }

                // An empty id is passed, so the format comes from whatever KDPaletteUtil returns
                // for no palette.
                string format = KDPaletteUtil.GetFormatValue("");
                Console.WriteLine("获取画板绘制格式耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);
                sw.Restart();


                //生成JPG图片文件
                KDEmfImgs.ReDrawPlogn = true;

                // The static ReDrawPlogn flag is set just before this call and cleared right after
                // it returns.
                string emfpathtmp = Export.PaleeteImageGeneric.GetOLEImage(path, json, format, img_type);


                KDEmfImgs.ReDrawPlogn = false;
                Console.WriteLine("生成画板JPG图片耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);
                sw.Restart();


                //复制文件
                File.Copy(emfpathtmp, emfpathreal);
                // File.Copy does not overwrite, so a file already at emfpathreal makes this throw;
                // the temporary image is deleted only after the copy succeeds.
                if (File.Exists(emfpathtmp))
                {
                    File.Delete(emfpathtmp);
                }

                Console.WriteLine("复制JPG图片耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);
                sw.Restart();




                // The native call writes the KDX file to kdxpath and returns a pointer to a
                // Unicode JSON status string.
                IntPtr pIntPtrKDXFile = KDDataLibUtil.ConvertKDJson2KDXFile(json, kdxpath, "", "", "", false, false, false, true, true);

                Console.WriteLine("文件内核生成KDX耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);
                sw.Restart();

                string res_content = StringConvertTool.IntPtrToStringUniString(pIntPtrKDXFile);

                // The buffer is freed only after its text has been copied into res_content;
                // reversing these two steps would read freed memory.
                Marshal.FreeHGlobal(pIntPtrKDXFile);

                Console.WriteLine("获取文件内核返回值耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);
                sw.Restart();


                var result = JsonConvert.DeserializeObject<KDDataJsonModel>(res_content);


                Console.WriteLine("解析JSON耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);


                sw.Stop();

                // Success requires a parsed status with Code 0; a null deserialization result
                // counts as failure.
                return (result?.Code == 0, kdxpath, emfpathreal);
            }
            catch (Exception ex)
            {
                Console.WriteLine("CreateKDX Get Exception:" + ex.Message);
            }
            return (false, "", "");
        }
        /// <summary>
        /// 解析kdxo文件为kdx
        /// </summary>
        /// <param name="pKdxo"></param>
        public static string ParseKdxo2Kdx(string pKdxo)
        {
            try
            {
                // The .kdxo is read and its KDX data exported into OleNewDataPathActived; the
                // returned path, or "" on any exception, is what callers receive.
                var kdxoStream = new KdxObjStream(pKdxo);

                string pKdxFilePath = kdxoStream.ExportKdxData(PathConfig.OleNewDataPathActived);

                kdxoStream.Close();

                return pKdxFilePath;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ParseKdxo2Kdx Got Exception:" + ex.Message);
            }
            return "";
        }

        public static void ExecKDXO(string json)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            Console.WriteLine("Create KDXO With Data:" + json);

            try
            {

                string pOLEDataDirPath = CheckTempPathIfNotExistCreateIt(); //OLE缓存目录

                string KDXOuuid = CreateUUID();

                // A fresh GUID per call keeps repeated or overlapping copies from writing to the
                // same files.
                string path = Path.Combine(pOLEDataDirPath, KDXOuuid);

                //获取JSON附带的KDX数据
                var kdx_data_pair = CreateKDX(path, json, KDXODefine.PREVIEW_TYPE_CURRENT);

                var result = kdx_data_pair.Result;

                var kdx_path = kdx_data_pair.KDXFilePath;
                var emf_path = kdx_data_pair.EmfFilePath;


                Console.WriteLine("---------------------------------------------------------");
                Console.WriteLine("生成KDX总耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);

                if (result)
                {
                    //读取KDX文件数据并创建KDXO
                    string pKdxFilePath = Path.Combine(pOLEDataDirPath, KDXOuuid + ".kdxo");
                    // The package is built from the GUID, the preview image and the KDX file, then
                    // flushed and closed so the .kdxo is complete on disk before the external
                    // program opens it.
                    var kdxoStream = new KdxObjStream(KDXOuuid, emf_path, kdx_path, pKdxFilePath);
                    kdxoStream.Flush();
                    kdxoStream.Close();

                    sw.Restart();
                    Console.WriteLine("创建KDXO耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);

                    sw.Restart();
                    // CallOleApp returns as soon as its thread starts, so the cleanup below runs
                    // while the external program may still be running; the .kdxo itself is deleted
                    // by that thread.
                    CallOleApp(pKdxFilePath);
                    Console.WriteLine("调起KDXO OLE耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);

                    sw.Restart();
                    //清理文件
                    if (Directory.Exists(path)) Directory.Delete(path);
                    // The image and KDX files are removed because their content now lives inside
                    // the .kdxo.
                    if (File.Exists(emf_path)) File.Delete(emf_path);
                    if (File.Exists(kdx_path)) File.Delete(kdx_path);

                    Console.WriteLine("清理运行环境耗时：{0}(毫秒)", sw.Elapsed.TotalMilliseconds);

                    sw.Stop();
                }
                else
                {
                    Console.WriteLine("生成KDX文件失败,复制终止");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CreateKDXO Got Exception:" + ex.Message);
            }
        }


        //-------------直接启动OLE Object-------------

        public static void KillOleApp()
        {
            Process exeProcess = new Process();
            try
            {
                // Every process with this name is asked to close its main window; if
                // CloseMainWindow returns false it is killed, and the first exception ends the
                // loop.
                Process[] temp = Process.GetProcessesByName("RalteTecXObject");

                foreach (Process p in temp)
                {
                    if (!p.CloseMainWindow())
                        p.Kill();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static void CallOleApp(string kdxo)
        {
            // The thread is a background thread, so it does not keep the application alive.
            new KDThread(new ThreadStart(delegate
            {
                CheckTempPathIfNotExistCreateIt(); //OLE缓存目录
                // Path.Combine here gives the .kdxo path followed by "\.close" as a child entry,
                // and any file there is deleted before launch.
                string path = System.IO.Path.Combine(kdxo, ".close");

                if (File.Exists(path)) File.Delete(path);

                // The external program is expected in a RalteTecObject subfolder beside the
                // running executable.
                string pDirPathOLEFolder = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                //拼装调起ole程序的路径,如果程序和kdole不在相对目录上,请修改这里

                string exeFileName = Path.Combine(pDirPathOLEFolder, "RalteTecObject", "RalteTecXObject.exe");

                string workDir = System.Windows.Forms.Application.StartupPath;
                // The .kdxo path is wrapped in double quotes so a path with spaces arrives as one
                // argument.
                Process exeProcess = new Process
                {
                    StartInfo =
                    {
                        WorkingDirectory = workDir,
                        FileName = exeFileName,
                        Arguments = "" + '"' + kdxo + '"' + "",
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardInput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        Verb = "runas"
                    }
                };
                exeProcess.Start();

                // Reading both streams to the end blocks this thread until the program closes its
                // output, so the .kdxo is deleted only afterwards.
                exeProcess.StandardOutput.ReadToEnd();
                exeProcess.StandardError.ReadToEnd();

                if (File.Exists(kdxo)) File.Delete(kdxo);
            }), "StartOLE", true)
            { IsBackground = true }.Start();
        }
    }
}
