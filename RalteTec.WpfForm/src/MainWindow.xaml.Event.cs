/*
 * Handles the main window's editing commands for the active drawing palette: copy, cut, paste from
 * the clipboard in several structure, text and image forms, image import, export, printing and
 * saving. Most structure pastes read clipboard text or a stream and turn it into a JSON model
 * through KDDataLibUtil. They treat a model Code of 0 as success and hand the JSON and a target
 * point to KDPaletteUtil. SetPaste stores the target point in the shared _point field and then
 * asks ClipObjectTool for data; ClipObjectCallback later reads that field to place whatever
 * arrives. Saving branches on palette type and file path, and both SaveFile and SaveChemFile write
 * through KDPaletteUtil.WriteFile and then refresh the recent-file list on a KDThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Media.TextFormatting;
using System.Management;
using System.IO;
using System.Xml.Serialization;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.CoreWPFImpl;
using System.Windows.Interop;
using System.Windows.Shell;
using RalteTec.WpfForm.WPFCanvasCore;
using Microsoft.Win32;
using System.Threading;
using System.Windows.Threading;
using RalteTec.WpfForm.DialogWindows;
using TalleFen;
using RalteTec.Common;
using Raltetec.ClipObject;
using System.Windows.Forms;
using RalteTec.WpfForm.Config;
using System.Drawing;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.Model;
using Point = System.Windows.Point;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Runtime.InteropServices;
using ICSharpCode.SharpZipLib.GZip;
using RalteTec.WpfForm.Export;
using Microsoft.VisualBasic;
using MessageBox = System.Windows.MessageBox;

namespace RalteTec.WpfForm
{
    #region MainWindowPartialClass
    public partial class MainWindow
    {
        #region 整体艺术字(即模板)和局部艺术字
        /// <summary>
        /// Copies the current selection with the isCDX flag set. Nothing happens when no palette
        /// instance exists or nothing is selected, and a confirmation dialog is shown unless the
        /// user turned it off earlier.
        /// </summary>
        public void SetCopyChemDraw()
        {
            if (RalteTecPalette.Instance == null)
            {
                return;
            }
            if (!KDPaletteUtil.IsSelectedElements())//未选中任何内容
            {
                return;
            }
{
                // Once DisableHintCopyCDX is true, every later call copies straight away; in this
                // method the flag is only set from the dialog's check box below.
                if(otherUIConfig.DisableHintCopyCDX)
                {
                    var flag = SetCopy(true);
                }
                else
                {
                    var confirmWindow = new DialogWindows.ConfirmWindow(this.FindResource("copyChemdrawConfirmContent") as string, true) { Owner = this };
                    var dialogResult = confirmWindow.ShowDialog();
                    // ShowDialog returns a nullable bool, and only an explicit true counts as
                    // confirmation, so closing the dialog copies nothing and leaves the flag
                    // unchanged.
                    if (dialogResult != null && dialogResult.Value)
                    {
                        if (confirmWindow.isChecked)
                        {
                            otherUIConfig.DisableHintCopyCDX = true;
                        }
                        var flag = SetCopy(true);
                    }
                }
            }
        }

        #endregion

        #region 右键粘贴事件
        /// <summary>
        /// Pastes clipboard SMILES text as a structure at p, laid out with the palette's current
        /// bond length and chain angle so it matches existing drawing settings; sender and e are
        /// not used.
        /// </summary>
        public void PasteSmilesAsStruct(object sender, RoutedEventArgs e, Point p)
        {      
            string structFormat = System.Windows.Clipboard.GetText();
            string errorHint = (string)this.FindResource(StringKeyID.PasteSMILESError);
            try
            {
                if (KDDataLibUtil.IsSmiles(structFormat))
                {
                    // Format settings come back as a JSON string; FixedLength and ChainsAngle from
                    // it drive the layout, and the angle passes through AngleToRadian before it
                    // reaches the converter.
                    var formatExtInfo = JsonConvert.DeserializeObject<TalleFen.GFormatValue>(KDPaletteUtil.GetFormatValue());
                    var resultJsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertSmiles2Json(structFormat, StringExtensions.ToFloat(formatExtInfo.FixedLength), ObjectExtensions.ToFloat(DrawingCommonTool.AngleToRadian(formatExtInfo.ChainsAngle)))));
                    // A Code of 0 marks a successful conversion; any other value shows the SMILES
                    // error hint instead of pasting.
                    if (resultJsonModel.Code == 0)
                    {
                        KDPaletteUtil.PasteStruct(new KDPoint((float)p.X, (float)p.Y, 0), resultJsonModel.KDJson);
                    }
                    else
                    {
                        MessageDisplay.Show(this, errorHint);
                    }
                }
                else
                {
                    MessageDisplay.Show(this, errorHint);
                }
            }
            catch(Exception ex)
            {
                // Any failure in parsing or conversion, including a null model from
                // deserialization, ends in the same error hint as invalid input.
                MessageDisplay.Show(this, errorHint);
            }
        }

        /// <summary>
        /// Same flow as PasteSmilesAsStruct for MOL V2000 text, but converted through
        /// ConvertFileContent2Json with the format argument 3 and without reading the palette's
        /// format settings.
        /// </summary>
        public void PasteMolV2000AsStruct(object sender, RoutedEventArgs e, Point p)
        {           
            string structFormat = System.Windows.Clipboard.GetText();
            string errorHint = (string)this.FindResource(StringKeyID.PasteMolError);
            try
            {
                if (KDDataLibUtil.IsMolV2000(structFormat))
                {
                    var resultPoint = KDDataLibUtil.ConvertFileContent2Json(structFormat, 3, true, false, true, true, false);
                    var convertResult = StringConvertTool.IntPtrToStringUniString(resultPoint);
                    // The unmanaged result buffer is freed once it has been copied into a managed
                    // string, so resultPoint must not be used after this line.
                    Marshal.FreeHGlobal(resultPoint);
                    var resultJsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(convertResult);
                    // Unlike the SMILES path, a non-zero Code pastes nothing and shows no message.
                    if (resultJsonModel.Code == 0)
                    {
                        KDPaletteUtil.PasteStruct(new KDPoint((float)p.X, (float)p.Y, 0), resultJsonModel.KDJson);
                    }
                }
                else
                {
                    MessageDisplay.Show(this, errorHint);
                }
            }
            catch (Exception ex)
            {
                MessageDisplay.Show(this, errorHint);
            }
        }

        /// <summary>
        /// V3000 counterpart of PasteMolV2000AsStruct; it differs only in the validity check and
        /// the format argument 4 passed to the converter.
        /// </summary>
        public void PasteMolV3000AsStruct(object sender, RoutedEventArgs e, Point p)
        {           
            string structFormat = System.Windows.Clipboard.GetText();
            string errorHint = (string)this.FindResource(StringKeyID.PasteMolError);
            try
            {
                if (KDDataLibUtil.IsMolV3000(structFormat))
                {
                    var resultPoint = KDDataLibUtil.ConvertFileContent2Json(structFormat, 4, true, false, true, true, false);
                    var convertResult = StringConvertTool.IntPtrToStringUniString(resultPoint);
                    Marshal.FreeHGlobal(resultPoint);
                    var resultJsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(convertResult);
                    if (resultJsonModel.Code == 0)
                    {
                        KDPaletteUtil.PasteStruct(new KDPoint((float)p.X, (float)p.Y, 0), resultJsonModel.KDJson);
                    }
                }
                else
                {
                    MessageDisplay.Show(this, errorHint);
                }
            }
            catch (Exception ex)
            {
                MessageDisplay.Show(this, errorHint);
            }
        }
        /// <summary>
        /// Resolves the clipboard's name text to SMILES and splits it on '.' into components. It
        /// converts each component to palette JSON and pastes them all in one Name2Struct call at
        /// mousePoint; async void, so every error is caught here and shown as the IUPAC paste
        /// error.
        /// </summary>
        private async void PasteIUPACNameAsStructure(Point mousePoint)
        {
            try
            {
                
                // An empty result covers a missing palette, no clipboard text or an empty lookup,
                // and all of them get the same error message.
                var smiles = await SetPasteIUPACName();
                if (!string.IsNullOrEmpty(smiles))
                {
                    // The clipboard is read again to pair names with components: the i-th
                    // '!'-separated name goes with the i-th '.'-separated SMILES part, e.g. parts
                    // "CCO" and "O" take the first two names; fewer names than parts throws, and
                    // the catch shows the error.
                    var names = System.Windows.Clipboard.GetText();

                    var smileArr = new List <Model.NameToStructCoreModel>();//记录smiles多个化合物结构,以便返回check结果

                    for (int i = 0; i < smiles.Split('.').Length; i++)
                    {
                        // Format settings are reread on every pass, so each component uses the
                        // current bond length and chain angle.
                        var formatExtInfo = JsonConvert.DeserializeObject<TalleFen.GFormatValue>(KDPaletteUtil.GetFormatValue());
                        var resultJsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertSmiles2Json(smiles.Split('.')[i], StringExtensions.ToFloat(formatExtInfo.FixedLength), ObjectExtensions.ToFloat(DrawingCommonTool.AngleToRadian(formatExtInfo.ChainsAngle)))));
                       
                        Model.NameToStructCoreModel nameToStructCoreModel = new Model.NameToStructCoreModel
                        {
                            name=names.Split('!')[i],
                            json = resultJsonModel.KDJson
                        };
                        smileArr.Add(nameToStructCoreModel);
                    }
                    // Name2Struct receives the whole name/JSON list serialized as one JSON string,
                    // plus the point and the active palette id; a false return shows the paste
                    // error.
                    if (!KDPaletteUtil.Name2Struct(Common.JsonHelper.Serializer(smileArr), (float)mousePoint.X, (float)mousePoint.Y, TalleFen.RalteTecPalette.Instance.Pid))
                    {
                        MessageDisplay.Show(this, (string)this.FindResource(StringKeyID.PasteIUPACError));
                        return;
                    }
                }
                else
                {
                    MessageDisplay.Show(this, (string)this.FindResource(StringKeyID.PasteIUPACError));
                }
            }
            catch(Exception ex)
            {
                MessageDisplay.Show(this, (string)this.FindResource(StringKeyID.PasteIUPACError));
            }
        }

        /// <summary>
        /// Returns the SMILES found for the clipboard text through Name2StructInterface, or an
        /// empty string when no palette instance exists or ClipObjectTool reports no text on the
        /// clipboard.
        /// </summary>
        public async Task<string> SetPasteIUPACName()
        {
            //非法情况
            if (RalteTecPalette.Instance == null)
            {
                return "";
            }
            if (!ClipObjectRule.HasText(ClipObjectTool.CheckData()))
            {
                return "";
            }
            var IUPACName = System.Windows.Clipboard.GetText();
            return await Name2StructInterface(IUPACName);
        }

        #endregion

        #region 复制
        /// <summary>
        /// Copies through GShortCutKeyUtil, passing isCDX on; after a successful copy the button
        /// states are refreshed from the clipboard's new text content, and the copy result is
        /// returned unchanged.
        /// </summary>
        public bool SetCopy(bool isCDX = false)
        {
            var result = GShortCutKeyUtil.Copy(isCDX);
            if (result)
            {
                SetButtonStatusByCheckWindowsClipboardTextContent();
            }
            return result;
        }
        #endregion

        #region 剪切
        /// <summary>
        /// Cut counterpart of SetCopy, with the same button refresh after success.
        /// </summary>
        public bool SetCut()
        {
            var result = GShortCutKeyUtil.Cut();
            if (result)
            {
                SetButtonStatusByCheckWindowsClipboardTextContent();
            }
            return result;
        }
        #endregion

        #region 粘贴
        /// <summary>
        /// Starts a paste at mousePoint when pasting is enabled and ClipObjectRule finds usable
        /// data. ClipObjectTool.GetData delivers the content to ClipObjectCallback, and the
        /// selector tool is made the checked, active tool.
        /// </summary>
        public void SetPaste(Point mousePoint)
        {
            if (!IsPasteAvailable)
                return;
            // Sleeps the calling thread for 300 ms before the clipboard is checked.
            Thread.Sleep(300);
            // _point must be set before GetData, because ClipObjectCallback places every paste at
            // this field rather than taking a point argument.
            _point = mousePoint;
            if (ClipObjectRule.HasCurrentAvailableData())
            {
                ClipObjectTool.GetData(ClipObjectCallback);
                UnCheckAllCanCheckedButton();
                btnSelectorTool.IsChecked = true;
                ChoseElement(btnSelectorTool, "1");
            }
        }
        #endregion

        #region 读取剪贴板回调
        /// <summary>
        /// Dispatches clipboard content by ClipObjectType. Text and KDJson arrive as strings in
        /// ext, images and files as a path in ext, and structure formats as the data stream; each
        /// branch places its result at _point.
        /// </summary>
        void ClipObjectCallback(ClipObjectType type, MemoryStream data, string ext)
        {
            if (type == ClipObjectType.ClipText)
            {
                // Empty text is ignored; returning here also skips the stream close at the end of
                // the method.
                if (ext == null || ext.Length == 0)
                {
                    return;
                }

                PasteText(_point, ext);
            }
            else if (type == ClipObjectType.KingText)
            {
                if (ext == null || ext.Length == 0)
                {
                    return;
                }
                PasteKDText(_point, ext);
            }
            else if (type == ClipObjectType.ClipImage)
            {
                // For ClipImage, ext is treated as an image file path; only the listed extensions
                // are pasted, and any other extension is dropped without a message.
                string filetype = System.IO.Path.GetExtension(ext);
                try
                {
                    var low = filetype.ToLower();
                    if (low == ".jpg" || low == ".png" || low == ".bmp" ||
                        low == ".jpeg" || low == ".tif" || low == ".tiff")
                    {
                        System.Windows.Size imgsize = FileCommonTool.GetImgFileSize(ext);
                        // Images are limited by pixel area, e.g. a 4000 x 3000 image has area
                        // 12,000,000 and is refused whenever MaxImgSize is smaller than that.
                        if (imgsize.Width * imgsize.Height > FileCommonTool.MaxImgSize)
                        {
                            ViewLogic.ShowMessage(this, (string)FindResource(StringKeyID.ImportFail));
                            return;
                        }
                        // The image is placed at _point at its own pixel width and height, and
                        // then the selector tool is activated for it.
                        KDPaletteUtil.PasteImg(new KDPoint((float)_point.X, (float)_point.Y), ext, (float)imgsize.Width, (float)imgsize.Height);

                        this.btnSelectorTool.IsChecked = true;
                        this.SetCurrentSelectedButton(this.btnSelectorTool);
                        this.ChangePaletteTool(this.btnSelectorTool, "1");
                    }
                }
                catch (Exception ex)
                {
                    // Image paste errors are only written to the console; the user sees no
                    // message.
                    Console.WriteLine("paste img :" + ex.Message);
                }
            }
            else if (type == ClipObjectType.ClipFile)
            {
                // ClipFile pastes .cdx and .king files as structures and the listed image types as
                // pictures; other extensions do nothing, and exceptions are swallowed.
                string filetype = System.IO.Path.GetExtension(ext).ToLower();
                try
                {
                    if (filetype == ".cdx" || filetype == ".king")
                    {
                        var model = FileCommonTool.GetFileContentJsonModel(ext, false);
                        FileCommonTool.PasteStruct(model, new KDPoint((float)_point.X, (float)_point.Y, 0));
                    }
                    else if (filetype == ".jpg" || filetype == ".png" || filetype == ".bmp" ||
                        filetype == ".jpeg" || filetype == ".tif" || filetype == ".tiff")
                    {
                        System.Windows.Size imgsize = FileCommonTool.GetImgFileSize(ext);
                        if (imgsize.Width * imgsize.Height > FileCommonTool.MaxImgSize)
                        {
                            ViewLogic.ShowMessage(this, (string)FindResource(StringKeyID.ImportFail));
                            return;
                        }
                        // Copied image files also face a size limit: GetFileMemorySize divided by
                        // 1024.0 must not exceed 20, so a value of 25,600 gives 25 and is refused.
                        if (FileCommonTool.GetFileMemorySize(ext) / 1024.0 > 20)
                        {
                            ViewLogic.ShowMessage(this, (string)FindResource(StringKeyID.ImportFail));
                            return;
                        }
                        KDPaletteUtil.PasteImg(new KDPoint((float)_point.X, (float)_point.Y), ext, (float)imgsize.Width, (float)imgsize.Height);
                        this.btnSelectorTool.IsChecked = true;
                        this.SetCurrentSelectedButton(this.btnSelectorTool);
                        this.ChangePaletteTool(this.btnSelectorTool, "1");
                    }
                }
                catch
                {
                }
            }
            //处理king
            else if (type == ClipObjectType.ClipKing || type == ClipObjectType.OfficeKing)
            {
                //文本需要处理转码
                string content = (new StreamReader(data, Encoding.UTF8)).ReadToEnd();
                // For OfficeKing content, backslash-escaped quotes are turned back into plain
                // quotes before the text is parsed.
                if (type == ClipObjectType.OfficeKing)
                {
                    content = content.Replace("\\\"", "\"").Replace("\\\\\"", "\\\"");
                }
                // Content is converted with the format argument 2, and the unmanaged buffer is
                // freed once copied into a managed string.
                var resultJsonModelPoint = KDDataLibUtil.ConvertFileContent2Json(content, 2, true, true, true, true, true);
                var resultJsonString = StringConvertTool.IntPtrToStringUniString(resultJsonModelPoint);
                Marshal.FreeHGlobal(resultJsonModelPoint);
                var jsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject<KDDataJsonModel>(resultJsonString);
                FileCommonTool.PasteStruct(jsonModel, new KDPoint((float)_point.X, (float)_point.Y, 0));
            }
            else if (ClipObjectType.ClipCDX == type || ClipObjectType.OfficeCDX == type || ClipObjectType.WPSOfficeCDX == type)
            {
                // The stream is written to a temporary file first because GetFileContentJsonModel
                // reads from a path, the same call the ClipFile branch uses for .cdx files.
                var source = FileCommonTool.SaveTempCdxFileInStream(data);
                var model = FileCommonTool.GetFileContentJsonModel(source, false);
                FileCommonTool.PasteStruct(model, new KDPoint((float)_point.X, (float)_point.Y, 0));
            }
            else if (type == ClipObjectType.ClipKDX || type == ClipObjectType.OfficeKDX  || type == ClipObjectType.WPSOfficeKDX)
            {
                try
                {
                    // The data is extracted to a file under the clipboard OLE data path and
                    // converted from there. That file is deleted before the model is pasted, and
                    // exceptions are only written to the console.
                    string kdxfilename = OLE.OLEFileTool.ExportKdxFromKdxo(data, RalteTec.Config.PathConfig.OleNewDataPathClipboard);
                    var resultPoint = KDDataLibUtil.ConvertKDXFile2Json(kdxfilename, false, false, false, true, true);
                    var convertResult = StringConvertTool.IntPtrToStringUniString(resultPoint);
                    Marshal.FreeHGlobal(resultPoint);
                    if (File.Exists(kdxfilename))
                    {
                        File.Delete(kdxfilename);
                    }
                    var jsonModel = Newtonsoft.Json.JsonConvert.DeserializeObject<KDDataJsonModel>(convertResult);
                   
                    FileCommonTool.PasteStruct(jsonModel, new KDPoint((float)_point.X, (float)_point.Y, 0));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("KDX Convert:" + ex.Message);
                }
            }
            else if (type == ClipObjectType.ClipKDJson)
            {
                if (ext == null || ext.Length == 0)
                {
                    return;
                }
                // KDJson text is already palette JSON, so it is pasted directly without any
                // conversion.
                KDPaletteUtil.PasteStruct(new KDPoint((float)_point.X, (float)_point.Y, 0), ext, false);
            }
            // Closes the stream for every branch that reaches this point; a failure to close is
            // logged rather than rethrown.
            if (data != null)
            {
                try
                {
                    data.Close();
                }
                catch (Exception ex)
                {
                    KDLogger.Error("MainWindow", "关闭数据流发生错误", ex);
                }
            }
        }
        #endregion

        #region 粘贴文字
        /// <summary>
        /// 粘贴文字
        /// </summary>
        /// <param name="mousePoint">罗盘的鼠标点</param>
        /// <param name="text">文本</param>
        public static void PasteText(Point mousePoint, string text)
        {
            // An empty point (RulerDataConfig.EmptyPoint) falls back to the fixed canvas position
            // (5, 10).
            Point p;
            if (mousePoint == RulerDataConfig.EmptyPoint)
            {
                p = new Point(5, 10);
            }
            else
            {
                p = mousePoint;
            }
            // Static, so it relies on RalteTecPalette.Instance being set; its Pid selects the
            // palette that receives the text.
            KDPaletteUtil.PasteText(new KDPoint(p.X.ToFloat(), p.Y.ToFloat()), text, RalteTecPalette.Instance.Pid);
        }
        #endregion

        #region 粘贴文字
        /// <summary>
        /// 粘贴文字
        /// </summary>
        /// <param name="mousePoint">罗盘的鼠标点</param>
        /// <param name="text">文本</param>
        public static void PasteKDText(Point mousePoint, string text)
        {
            // Same positioning rule as PasteText, but the text goes to KDPaletteUtil.PasteKDText.
            Point p;
            if (mousePoint == RulerDataConfig.EmptyPoint)
            {
                p = new Point(5, 10);
            }
            else
            {
                p = mousePoint;
            }
            KDPaletteUtil.PasteKDText(new KDPoint(p.X.ToFloat(), p.Y.ToFloat()), text, RalteTecPalette.Instance.Pid);
        }
        #endregion

        #region 格式刷
        /// <summary>
        /// Calls KDPaletteUtil.CleanUp when the format action is enabled and a palette instance
        /// exists; a palette without elements shows a message instead.
        /// </summary>
        public void SetFormat()
        {
            if ( IsFormatAvailable)
            {
                if (RalteTecPalette.Instance == null)
                {
                    return;
                }
                if (!IsExistsElementsOnPalette)
                {
                    MessageDisplay.Show(this, (string)this.FindResource(StringKeyID.gPaletteNoStructural));
                    return;
                }

                KDPaletteUtil.CleanUp();
            }    
        }
        #endregion

        #region 选择全部
        /// <summary>
        /// Selects all elements for the selector tool's type. On success the selector becomes the
        /// current tool and PauseUpdateSelectPicAndSmiles is called with 0, false, false.
        /// </summary>
        public void SetSelectAll()
        {
            var r = GShortCutKeyUtil.SelectAll(this.btnSelectorTool.GBaseToolType);
            if (r)
            {
                this.btnSelectorTool.IsChecked = true;

                this.SetCurrentSelectedButton(this.btnSelectorTool);
                this.PauseUpdateSelectPicAndSmiles(0, false, false);
            }
        }
        #endregion

        #region 打开图片事件
        /// <summary>
        /// Lets the user pick several image files and places each accepted one at the canvas
        /// centre. Files over the pixel area or file size limits are reported one at a time and
        /// skipped without stopping the rest.
        /// </summary>
        public void SetImport()
        {
            //非法情况
            if (RalteTecPalette.Instance == null)
            {
                return;
            }
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = (string)this.FindResource(StringKeyID.importFileDialogTitle);
            openFileDialog.Filter = (string)this.FindResource(StringKeyID.importFileFilter);
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string[] files = openFileDialog.FileNames;

                // Records whether at least one image was placed, so the selector tool is switched
                // on only in that case.
                bool isAvailableForEditTool = false;
                foreach (var fileitem in files)
                {
                    if (fileitem.Length > 0)
                    {
                        System.Windows.Size imgsize = FileCommonTool.GetImgFileSize(fileitem);
                        if (imgsize.Width * imgsize.Height > FileCommonTool.MaxImgSize)
                        {
                            ViewLogic.ShowMessage(this, (string)FindResource(StringKeyID.ImportFail));
                            continue;
                        }
                        if (FileCommonTool.GetFileMemorySize(fileitem) / 1024.0 > 20)
                        {
                            ViewLogic.ShowMessage(this, (string)FindResource(StringKeyID.ImportFail));
                            continue;
                        }
                        // All accepted images use the same centre point, so several files imported
                        // together are placed on top of one another.
                        KDPaletteUtil.PasteImg(new KDPoint(GetCanvasWidth() / 2.0f, GetCanvasHeight()/2.0f), fileitem, (float)imgsize.Width, (float)imgsize.Height);
                        isAvailableForEditTool = true;
                    }
                }

                if (isAvailableForEditTool)
                {
                    this.btnSelectorTool.IsChecked = true;
                    this.SetCurrentSelectedButton(this.btnSelectorTool);
                    this.ChangePaletteTool(this.btnSelectorTool, "1");
                }
                // The dialog is disposed on both the OK path and the cancel path.
                openFileDialog.Dispose();
                openFileDialog = null;
                return;
            }
            openFileDialog.Dispose();
            openFileDialog = null;
        }
        #endregion

        #region 打印
        /// <summary>
        /// Prints the active palette through KDPrint; a palette whose page model is infinite shows
        /// a print error instead.
        /// </summary>
        public void PrintCanvas()
        {
            // Looks up the active palette by RalteTecPalette.Instance.Pid, so this needs Instance
            // to be set.
            var palette = allDrawPalettes[RalteTecPalette.Instance.Pid];
            if (palette == null)
            {
                return;
            }
            var paperModel = palette.PageDrawingImpl.GetPageModel();
            if (paperModel.Infinite)
            {
                ShowMessage((string)FindResource(StringKeyID.printPageError));
                return;
            }
            KDPrint printHelper = new KDPrint();
            printHelper.Print(allDrawPalettes[RalteTecPalette.Instance.Pid], this);
        }
        #endregion

        #region 导出事件
        /// <summary>
        /// Exports the active palette to the file chosen in the save dialog and picks the writer by
        /// the lowercased extension: .svg through SaveSVGFile, .emf through GenericEmfImage, and
        /// any other extension as PNG through GenericDrawImage.
        /// </summary>
        public void SetExport()
        {
            //非法情况
            if (RalteTecPalette.Instance == null)
            {
                return;
            }
            if (!IsExistsElementsOnPalette)
            {
                return;
            }
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Title = (string)this.FindResource(StringKeyID.saveFileDialogTitle);
            saveFileDialog.Filter = (string)this.FindResource(StringKeyID.exportFileFilter);

            saveFileDialog.RestoreDirectory = true;//允许对话框还原当前目录
            if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            string saveFileName = saveFileDialog.FileName;
            string filetype = System.IO.Path.GetExtension(saveFileName).ToLower();
            if (filetype == ".svg")
            {
                KDPaletteUtil.SaveSVGFile(saveFileName, true, RalteTecPalette.Instance.Pid);
                ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.exportSuccess));
            }
            else if (filetype == ".emf")
            {
                // Whether to draw a watermark comes from PermissionManager and is passed to the
                // EMF and PNG writers; the SVG call does not take it.
                var isWatermark = PermissionManager.NeedDrawWaterMark();
                var b = DrawFileUtil.GenericEmfImage(
                    KDPaletteUtil.GetAllElementsJson(),
                    KDPaletteUtil.GetFormatValue(RalteTecPalette.Instance.Pid), saveFileName, isWatermark);
                if (b)
                {
                    ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.exportSuccess));
                }
                else
                {
                    ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.exportFail));
                }
            }
            else
            {
                var isWatermark = PermissionManager.NeedDrawWaterMark();
                var b = DrawFileUtil.GenericDrawImage(KDPaletteUtil.GetAllElementsJson(), KDPaletteUtil.GetFormatValue(RalteTecPalette.Instance.Pid),
                    saveFileName, ExportFactory.ExportType.PNG, isWatermark);
                if (b)
                {
                    ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.exportSuccess));
                }
                else
                {
                    ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.exportFail));
                }
            }
        }
        #endregion

        #region 保存事件
        /// <summary>
        /// 存储SaveAs操作是否执行成功
        /// </summary>
        public bool SaveFile()
        {
            // Saves the active palette in place. Template and Sup palettes go to their own save
            // routines and return false, palettes with no path or a .king path go through the Save
            // As dialog, and any other path is written back in its stored file type.
            string fileFullPath;
            bool success = false;
            // When ShowNoElementsMessage(true) returns false, the save stops and false is
            // returned.
            if (!ShowNoElementsMessage(true))
                return success;
            //判断是否模板
            if (allDrawPalettes[RalteTecPalette.Instance.Pid].PaletteType == Model.PaletteWrapperType.TemplatePalette)
            {
                TemplateAutoSave();
                return success;
            } //判断是否Sup文件界面
            else if (allDrawPalettes[RalteTecPalette.Instance.Pid].PaletteType == Model.PaletteWrapperType.SupPalette)
            {
                SupSave();
                return success;
            }
            fileFullPath = allDrawPalettes[RalteTecPalette.Instance.Pid].FilePath;
            // The extension test is case-sensitive, so only a lowercase ".king" path is sent to
            // the Save As dialog instead of being overwritten in place.
            if (string.IsNullOrEmpty(fileFullPath) || System.IO.Path.GetExtension(fileFullPath) == ".king")
            {
                // GetFileName returns null only for a null path, so ?? falls back to the palette
                // title for a never-saved palette; an empty path gives an empty name instead.
                SaveAsWindow saveAsControl = new SaveAsWindow(System.IO.Path.GetFileName(allDrawPalettes[RalteTecPalette.Instance.Pid].FilePath) ?? allDrawPalettes[RalteTecPalette.Instance.Pid].Title) { Owner = this };
                saveAsControl.WorkFolderChanged += SaveAsDialog_WorkFolderChanged;
                var result = saveAsControl.ShowDialog();
                if (result != null && result.Value)
                {
                    string filefullname = saveAsControl.FileName;
                    success = SaveChemFile(filefullname, saveAsControl.FullFileExtent);
                }
                else
                {
                    // Cancelling the dialog sets TabCloseCanceled and leaves success false.
                    TabCloseCanceled = true;
                }
            }
            else
            {
                fileFullPath = allDrawPalettes[RalteTecPalette.Instance.Pid].FilePath;
                KDFileType filetype = allDrawPalettes[RalteTecPalette.Instance.Pid].FileType;
                // KDX files skip the in-use check; for other types, a file in use aborts the save
                // with a message and the tab stays marked as changed.
                if (filetype != KDFileType.KDX && IsFileInUse(fileFullPath))
                {
                    ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.saveError));
                    SetTabChangedState(true);
                    return success;
                }
                var fileName = System.IO.Path.GetFileName(fileFullPath);
                HideRichText(true);
                if (filetype == KDFileType.Mol)
                {
                   
                   // For MOL files, a true result from ExceedMolV2000 on the current elements
                   // stops the save with a message before anything is written.
                   var resultPoint = KDDataLibUtil.ExceedMolV2000(KDPaletteUtil.GetAllElementsJson());
                    if (resultPoint)
                    {
                        ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.saveMol2000Failed));
                        return success;
                    }
                }
                // When IsInitializeData is false, nothing is written, no message appears and
                // success stays false.
                if (KDDataLibUtil.IsInitializeData())
                {
                    if (KDPaletteUtil.WriteFile(fileFullPath, filetype, false))
                    {
                        // After a successful write the palette is marked saved and its title
                        // becomes the file name. The recent-file list is then updated on a
                        // separate KDThread, and the tab's changed state is cleared.
                        KDPaletteUtil.IsSaveFile(true, RalteTecPalette.Instance.Pid);
                        success = true;

                        allDrawPalettes[RalteTecPalette.Instance.Pid].Title = fileName;
                        new KDThread(() =>
                        {
                            SetOpenFileToRecentFileList(fileFullPath);
                        }, "MainWindow.RecentFile.Set", true).Start();
                        SetTabChangedState(false);
                    }
                    else
                    {
                        ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.saveFailed));
                    }
                }
            }
            return success;
        }


        #endregion

        #region 另存活动事件
        #region 导出活动事件


        #region 代码中发出SaveAs指令（程序级其他操作前需判断当前是否有需要保存的文件）
        /// <summary>
        /// Always opens the Save As dialog for the active palette, seeded with its full current
        /// path or, when that is null, its title. When confirmed, it writes through SaveChemFile
        /// and returns that result.
        /// </summary>
        public bool SaveAsFile()
        {
            string fileFullPath = allDrawPalettes[RalteTecPalette.Instance.Pid].FilePath;
            bool success = false;
            if (!ShowNoElementsMessage(true))
                return success;
            SaveAsWindow saveAsControl = new SaveAsWindow(fileFullPath ?? allDrawPalettes[RalteTecPalette.Instance.Pid].Title) { Owner = this };
            saveAsControl.WorkFolderChanged += SaveAsDialog_WorkFolderChanged;
            var result = saveAsControl.ShowDialog();
            if (result != null && result.Value)
            {
                string filefullname = saveAsControl.FileName;
                success = SaveChemFile(filefullname, saveAsControl.FullFileExtent);
            }
            return success;
        }

        /// <summary>
        /// SaveAs保存自定义格式化学文件
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <param name="fullFileExtent"></param>
        private bool SaveChemFile(string fileFullPath, string fullFileExtent)
        {
            // Validates the chosen path and writes the active palette to it. The extension must be
            // supported, no open palette may use the same path, and MOL targets must pass the
            // V2000 check; any failure shows a message and returns false.
            bool success = false;

            var fileExt = System.IO.Path.GetExtension(fileFullPath);
            // GetExtension yields null only for a null path, and that is treated as an empty
            // extension before the support check.
            if (fileExt == null)
                fileExt = "";
            fileExt = fileExt.ToLower();
            if (!FileTypeExtentionHelper.CheckFileExtentionIsSuported(fileExt))
            {
                string errorInfo = (string)this.FindResource(StringKeyID.saveExtNotCorrect);
                ViewLogic.ShowMessage(this, errorInfo);
                return success;
            }
            else
            {   
                //文件全路径遍历当前已打开的文档，校验文件是否重名
                if (allDrawPalettes.Any(s => s.Value.FilePath == fileFullPath))
                {
                    string errorInfo = (string)this.FindResource(StringKeyID.saveFileInUseNotReplace);
                    ViewLogic.ShowMessage(this, errorInfo);
                    return success;
                }
                HideRichText(true);

                // The file type comes from the path together with the filter extension chosen in
                // the dialog.
                KDFileType fileType = GetFileTypeByFileExtType(fileFullPath, fullFileExtent);
                if (fileType == KDFileType.Mol)
                {
                  
                    var result = KDDataLibUtil.ExceedMolV2000(KDPaletteUtil.GetAllElementsJson());
                    if (result)
                    {
                        ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.saveMol2000Failed));
                        return success;

                    }
                }

                try
                {
                    if (KDDataLibUtil.IsInitializeData())
                    {
                        if (KDPaletteUtil.WriteFile(fileFullPath, fileType, false))
                        {
                            // AfterSaveStructFile runs first, before the recent-file update and
                            // the reset of the tab's changed state.
                            AfterSaveStructFile(fileFullPath, fileType);
                            try
                            {
                                // Errors from starting the recent-file thread are swallowed so
                                // they cannot turn a completed write into a failure.
                                new KDThread(() =>
                                {
                                    SetOpenFileToRecentFileList(fileFullPath);
                                }, "MainWindow.RecentFile.Set", true).Start();
                            }
                            catch
                            {

                            }
                            SetTabChangedState(false);
                            success = true;
                        }
                        else
                        {
                            ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.saveFailed));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while writing is logged and reported as a save failure, and
                    // success stays false because it is set only after every other step has
                    // finished.
                    KDLogger.Error("MainWindow", "SaveChemFile", ex);
                    ViewLogic.ShowMessage(this, (string)this.FindResource(StringKeyID.saveFailed));
                }
            }
            return success;
        }


        #endregion
        #endregion
        #endregion

    }
    #endregion
}
