/*
 * Static helpers that turn shortcut and menu commands into palette-core calls through
 * KDPaletteUtil. Each returns whether the action took effect. Copy and Cut share
 * GetDuplicatedData, which asks the core for the selection as JSON and then puts it on the
 * clipboard. Structure data goes as OLE content or as a temporary CDX file; text goes as plain
 * text or as HTML text.
 */
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.Model;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.OLE;
using Raltetec.ClipObject;
using TalleFen;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    public static class GShortCutKeyUtil
    {
        /// <summary>
        /// 添加原子
        /// </summary>
        public static bool GShortCutAtom(string atomName)
        {
            return KDPaletteUtil.GShortCutAtom(atomName);
        }
        /// <summary>
        /// 添加超原子 
        /// </summary>
        // [2020/11/4] SUPResource
        public static bool GShortCutSup(string supName)
        {
            // The superatom and bond shortcuts target the current palette through
            // RalteTecPalette.Instance.Pid. The atom and compound shortcuts pass no palette id.
            return KDPaletteUtil.GShortCutSup(supName, RalteTecPalette.Instance.Pid);
        }
        /// <summary>
        /// 添加键
        /// </summary>
        public static bool GShortCutBond(KDBondStyle bondStyle)
        {
            return KDPaletteUtil.GShortCutBond((int)bondStyle, RalteTecPalette.Instance.Pid);
        }
        public static bool GShortCutCompound(string compoundToolType)
        {
            return KDPaletteUtil.GShortCutCompound(compoundToolType);
        }
        #region 画板通用操作
        /// <summary>
        /// 比例复位
        /// </summary>
        public static bool ScaleZero(float x,float y)
        {
            //反向
            KDPaletteUtil.ResetPaletteMatrix(RalteTecPalette.Instance.Pid);
            //正常
            KDPaletteUtil.SetPaletteScale(x, y, 1,true);
            // Resets the matrix first, then applies scale 1 at (x, y). The method returns true
            // whatever either call reports.
            return true;
        }

        public static bool GShortCutAtomTool(string atomName)
        {
            // Null or empty returns false without calling the core.
            if (string.IsNullOrEmpty(atomName))
            {
                return false;
            }
            // nameof yields the plain string "GAtomTool", which the core receives as the tool
            // class name, with the atom name as its parameter.
            return GShortCutTool(nameof(Config.GToolTypeConfig.GAtomTool), atomName);
        }

        public static bool GShortCutTool(string clsToolName, string param = null)
        {
            return KDPaletteUtil.SetBaseTool(clsToolName, param);
        }

        /// <summary>
        /// 全选 / 框选工具
        /// </summary>
        public static bool SelectAll(string baseToolType)
        {
            bool canReturn_SelectAll = false;
            // Switches to the selection tool without auto-selecting anything first. Select all
            // runs only if that switch succeeds, and the method returns true only when both steps
            // succeed.
            if (KDPalleteUtilSpecificFunction.SetSelectToolWithoutAutoSelectElement(baseToolType))
            {
                if (KDPaletteUtil.SelectAll())
                {
                    canReturn_SelectAll = true;
                }
            }
            return canReturn_SelectAll;
        }

        /// <summary>
        /// 选择
        /// </summary>
        public static bool SelectMolecule(bool isPaletteEmpty, KDPoint point, string pid = "")
        {
            bool canReturn_SelectMolecule = false;
            // An empty palette returns false without calling the core.
            if (isPaletteEmpty)
            {
                canReturn_SelectMolecule = false;
            }
            else
            {
                if (KDPaletteUtil.SelectMolecule(point, pid))
                {
                    canReturn_SelectMolecule = true;
                }
            }
            return canReturn_SelectMolecule;
        }

        /// <summary>
        /// 删除选中的内容
        /// </summary>
        public static bool DeleteSelect(string pid = "")
        {
            return KDPaletteUtil.DeleteSelect(pid);
        }
        #endregion

        #region  剪贴板工具   
        /// <summary>
        /// 复制
        /// </summary>
        public static bool Copy(bool isCDX, string pid = "")
        {
            return GetDuplicatedData(KDPaletteUtil.CloneSelectedAvailability, KDPaletteUtil.CloneSelected, pid, isCDX);
        }
        /// <summary>
        /// Returns false when checkFunc is null or reports the selection unavailable. Any exception
        /// in the parsing or clipboard steps is caught, so it also yields false.
        /// </summary>
        public static bool GetDuplicatedData(Func<string, bool> checkFunc, Func<string, string> func, string pid, bool isCDX = false)
        {
            bool result = false;
            if (checkFunc != null && checkFunc(pid))
            {
                string duplicatedJson = null;
                if (func != null)
                {
                    // With a null func, duplicatedJson stays null. The deserializer then throws,
                    // and the catch turns that into false.
                    duplicatedJson = func(pid);
                }

                try
                {
                    var clonedData = JsonConvert.DeserializeObject<ClonedDataJsonModel>(duplicatedJson);

                    // Without structure JSON, only text is copied: as HTML text when TextHtml is
                    // present, otherwise as plain text. When both KdJson and Text are empty, the
                    // result stays false.
                    if (string.IsNullOrEmpty(clonedData.KdJson))
                    {
                        if (!string.IsNullOrEmpty(clonedData.Text))
                        {
                            if (!string.IsNullOrEmpty(clonedData.TextHtml))
                            {
                                ClipObjectTool.CopyKDText(clonedData.Text, clonedData.TextHtml);
                            }
                            else
                            {
                                ClipObjectTool.CopyText(clonedData.Text);
                            }

                            result = true;
                        }
                    }
                    else
                    {
                        // Structure JSON that RalteTecClipboard rejects leaves the result false
                        // and the clipboard untouched.
                        if (RalteTecClipboard.IsAvailableJson(clonedData.KdJson))
                        {
                            RalteTecClipboard.ContentKdJson = clonedData.KdJson;

                            //[20210329] 拷贝内容成功，直接使用WPF加粘贴数据

                            if (isCDX)
                            {
                                // The file name is a timestamp at one-second resolution, so two
                                // CDX copies within the same second use the same path.
                                string path = Path.Combine(PathConfig.OleNewDataPathEmbedd, DateTime.Now.ToString("yyyyMMddHHmmss") + ".cdx");
                                if (KDPaletteUtil.WriteToTempCDX(path, clonedData.KdJson, KDFileType.CDX))
                                {
                                    ClipObjectTool.CopyCDX(FileStreamToMemoryStream(path));
                                    // The file content is already held in memory, so the temporary
                                    // file can be deleted straight after the copy.
                                    File.Delete(path);
                                }

                            }
                            else
                            {
                                OLEUtil.Copy(clonedData.KdJson);
                            }
                            // Reached when the JSON is accepted, whether or not the CDX write
                            // succeeded, so the result is then true.
                            ClipObjectTool.SetCopied();
                            result = true;

                        }

                    }



                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.ToString());
                }

            }
            return result;
        }
        /// <summary>
        /// Loads the whole file into one byte array and wraps it in a MemoryStream at position 0.
        /// Returns null if the stream cannot be read.
        /// </summary>
        private static MemoryStream FileStreamToMemoryStream(string path)
        {
            MemoryStream memoryStreamReturn = null;
            byte[] streamBuffer;
            using (var fileStream = File.OpenRead(path))
            {
                if (fileStream.CanRead)
                {
                    // The length is cast to int, so this only holds for files below 2 GB.
                    int length = (int)fileStream.Length;
                    streamBuffer = new byte[length];

                    fileStream.Position = 0;
                    fileStream.Read(streamBuffer, 0, length);
                    memoryStreamReturn = new MemoryStream(streamBuffer);
                }
            }

            return memoryStreamReturn;
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        public static bool Paste(float px, float py)
        {
            return true;
        }
        /// <summary>
        /// 剪切
        /// </summary>
        public static bool Cut(string pid = "")
        {
            // isCDX keeps its default of false here, so cut data always goes to the OLE path.
            return GetDuplicatedData(KDPaletteUtil.CutSelectedAvailability, KDPaletteUtil.CutSelected, pid);
        }
        #endregion





    }
}
