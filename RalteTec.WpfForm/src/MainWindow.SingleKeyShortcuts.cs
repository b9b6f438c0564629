/*
 * Turns key presses into drawing-palette actions, queues and shows short messages, converts the
 * current structure to a 3D view on a worker thread, loads cloud file marks, applies
 * drawing-format presets and hosts the embedded file-manager browser, all inside the main window.
 * Key handling reads live keyboard state through ContainKey and the Ctrl, Alt and Shift flags,
 * then hands the chosen bond, ring, atom or group to GShortCutKeyUtil or KDPaletteUtil. Messages
 * go from AddNewMessage into the shared MessageQueue, and the loop started by
 * StartShowQueueMessageThread shows them one at a time on the UI thread. The 3D path starts in
 * Show3D on the UI thread and converts on a KDThread; the worker's success and failure branches
 * each end in Show3DAsync, which restores the two 3D controls and dismisses the progress toast.
 * Cloud mark lookup blocks its caller on getCloudAllMarksModelAutoEvent until
 * GetAllMarksResultAsync has stored allMyMarks and signalled it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.Threading;
using RalteTec.Common;
using TalleFen;
using RalteTec.Config;
using RalteTec.WpfForm.Config;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.WPFCanvasCore;
using RalteTec.WpfForm.CoreWPFImpl;
using RalteTec.WpfForm.CoreDataLibImpl;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.PublicClass;
using RalteTec.WpfForm.DialogWindows;
using RalteTec.Model;
using Newtonsoft.Json;
using RalteTec.WpfForm.JsObject;
using RalteTec.WpfForm.Logic;
using CefSharp;
using RalteTec.WpfForm.CSharpControl;
using System.Windows.Media;
using System.Threading.Tasks;
using RalteTec.WpfForm.http;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RalteTec.WpfForm.UserControls;
using RalteTec3D;

namespace RalteTec.WpfForm
{
    public partial class MainWindow : Window, ILifeSpanHandler
    {
        #region Shortkey

        /// <summary>
        /// 快捷键
        /// </summary>
        private bool SuspendedShortKey(KeyEventArgs key)
        {
            // ret carries the outcome of the letter branches, which fall through to the final
            // return instead of returning early. It stays false when the matched helper reports
            // nothing done or when no listed key is down.
            bool ret = false;

            // Only presses without Ctrl and Alt are mapped; otherwise false is returned without
            // any helper being called. Shift is not excluded and only selects case through
            // IsCapitalLetter. Branches test which keys are physically down, in a fixed order, so
            // the first listed match wins: holding 1 and A together takes the single-bond branch.
            if (Ctrl == false && Alt == false)
            {
                //1
                if (ContainKey(Key.D1) || ContainKey(Key.NumPad1))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutBond(KDBondStyle.Single))
                    {
                        // For digits 1 to 3 the bond-style call is tried first. When it reports
                        // success, the tool switch below is skipped.
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GSingleBondTool");
                    // Otherwise the result of switching the active tool by name is returned as is,
                    // true or false.
                    return ret;
                }
                //2
                else if (ContainKey(Key.D2) || ContainKey(Key.NumPad2))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutBond(KDBondStyle.Double))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GDoubleBondTool");
                    return ret;
                }
                //3
                else if (ContainKey(Key.D3) || ContainKey(Key.NumPad3))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutBond(KDBondStyle.Triple))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GTripleBondTool");
                    return ret;
                }
                //4
                else if (ContainKey(Key.D4) || ContainKey(Key.NumPad4))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCyclobutaneTool"))
                    {
                        // Digits 4 to 8 and the keys A, V and Z follow the same two steps with a
                        // ring name: GShortCutCompound first, then the same name as a tool.
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCyclobutaneTool");
                    return ret;
                }
                //5
                else if (ContainKey(Key.D5) || ContainKey(Key.NumPad5))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCyclopentaneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCyclopentaneTool");
                    return ret;
                }
                //6
                else if (ContainKey(Key.D6) || ContainKey(Key.NumPad6))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCyclohexaneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCyclohexaneTool");
                    return ret;
                }
                //7
                else if (ContainKey(Key.D7) || ContainKey(Key.NumPad7))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCycloheptaneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCycloheptaneTool");
                    return ret;
                }
                //8
                else if (ContainKey(Key.D8) || ContainKey(Key.NumPad8))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCyclooctaneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCyclooctaneTool");
                    return ret;
                }
                //A
                else if (ContainKey(Key.A))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GBenzeneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GBenzeneTool");
                    return ret;
                }
                //V
                else if (ContainKey(Key.V))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCyclopropaneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCyclopropaneTool");
                    return ret;
                }
                //Z
                else if (ContainKey(Key.Z))
                {
                    //单键
                    if (GShortCutKeyUtil.GShortCutCompound("GCyclopentadieneTool"))
                    {
                        return true;
                    }
                    //正常键
                    ret = GShortCutKeyUtil.GShortCutTool("GCyclopentadieneTool");
                    return ret;
                }
                //B
                else if (ContainKey(Key.B) && !IsCapitalLetter(key.Key))
                {
                    // Letter keys map to atom labels. The event's own key is used only by
                    // IsCapitalLetter to pick the lowercase or uppercase meaning. For example, b
                    // gives Br, while Shift+B, or B with Caps Lock on, gives B.
                    if (GShortCutKeyUtil.GShortCutAtom("Br"))
                    {
                        ret = true;
                    }
                }
                else if (ContainKey(Key.B) && IsCapitalLetter(key.Key))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("B"))
                    {
                        ret = true;
                    }
                }
                //C
                else if (ContainKey(Key.C) && !IsCapitalLetter(key.Key))
                {
                    // Lowercase c requests C and uppercase requests Cl, the reverse of the b/B
                    // pairing above.
                    if (GShortCutKeyUtil.GShortCutAtom("C"))
                    {
                        ret = true;
                    }
                }
                else if (ContainKey(Key.C) && IsCapitalLetter(key.Key))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("Cl"))
                    {
                        ret = true;
                    }
                }
                //F
                else if (ContainKey(Key.F))
                {
                    // F, H, I, K, O, D, R and X ignore case and always request the same label.
                    if (GShortCutKeyUtil.GShortCutAtom("F"))
                    {
                        ret = true;
                    }
                }
                //H
                else if (ContainKey(Key.H))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("H"))
                    {
                        ret = true;
                    }
                }
                //I
                else if (ContainKey(Key.I))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("I"))
                    {
                        ret = true;
                    }
                }
                //K
                else if (ContainKey(Key.K))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("K"))
                    {
                        ret = true;
                    }
                }
                //N
                else if (ContainKey(Key.N) && !IsCapitalLetter(key.Key))
                {
                    // Lowercase n requests N and uppercase requests Na.
                    if (GShortCutKeyUtil.GShortCutAtom("N"))
                    {
                        ret = true;
                    }
                }
                else if (ContainKey(Key.N) && IsCapitalLetter(key.Key))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("Na"))
                    {
                        ret = true;
                    }
                }
                //O
                else if (ContainKey(Key.O))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("O"))
                    {
                        ret = true;
                    }
                }
                //P
                else if (ContainKey(Key.P) && !IsCapitalLetter(key.Key))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("P"))
                    {
                        ret = true;
                    }
                }
                else if (ContainKey(Key.P) && IsCapitalLetter(key.Key))
                {
                    // Uppercase P goes through GShortCutSup with Ph instead of GShortCutAtom. E
                    // (Et) and M (Me) below do the same in either case.
                    if (GShortCutKeyUtil.GShortCutSup("Ph"))
                    {
                        ret = true;
                    }
                }
                //S
                else if (ContainKey(Key.S) && !IsCapitalLetter(key.Key))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("S"))
                    {
                        ret = true;
                    }
                }
                else if (ContainKey(Key.S) && IsCapitalLetter(key.Key))
                {
                    // Lowercase s requests S and uppercase requests Si.
                    if (GShortCutKeyUtil.GShortCutAtom("Si"))
                    {
                        ret = true;
                    }
                }
                //E
                else if (ContainKey(Key.E))
                {
                    if (GShortCutKeyUtil.GShortCutSup("Et"))
                    {
                        ret = true;
                    }
                }
                //M
                else if (ContainKey(Key.M))
                {
                    if (GShortCutKeyUtil.GShortCutSup("Me"))
                    {
                        ret = true;
                    }
                }
                //D
                else if (ContainKey(Key.D))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("D"))
                    {
                        ret = true;
                    }
                }
                //R
                else if (ContainKey(Key.R))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("R"))
                    {
                        ret = true;
                    }
                }
                //X
                else if (ContainKey(Key.X))
                {
                    if (GShortCutKeyUtil.GShortCutAtom("X"))
                    {
                        ret = true;
                    }
                }
            }

            // Reached from every letter branch and when no mapped key is down.
            return ret;
        }

        /// <summary>
        /// 快捷键抬起时front是否是选择工具
        /// </summary>
        private Boolean TranslateShortKeyUp()
        {
            // Key-up handling is left entirely to the palette, and its flag is passed back
            // unchanged.
            return KDPaletteUtil.GShortCutTranslateUp();
        }

        /// <summary>
        /// 左右上下键
        /// </summary>
        private Boolean ArrowKeysTranslation()
        {
            //左
            if (ContainKey(Key.Left) && !Ctrl && !Shift)
            {
                // Each arrow acts only while Ctrl and Shift are both up, and Alt raises the step
                // from 1 to 10. Left sends (1, 0), Right (-1, 0), Up (0, 1) and Down (0, -1), so
                // Alt+Left sends (10, 0).
                float deltaX = 1.0f;
                float deltaY = 0.0f;
                if (Alt)
                {
                    deltaX = 10.0f;
                }
                // The palette's result is returned directly, so a false from it looks the same to
                // the caller as no arrow being pressed.
                return KDPaletteUtil.GShortCutTranslateDown(deltaX, deltaY);
            }
            //右
            else if (ContainKey(Key.Right) && !Ctrl && !Shift)
            {
                float deltaX = -1.0f;
                float deltaY = 0.0f;
                if (Alt)
                {
                    deltaX = -10.0f;
                }
                return KDPaletteUtil.GShortCutTranslateDown(deltaX, deltaY);
            }
            //上
            else if (ContainKey(Key.Up) && !Ctrl && !Shift)
            {
                float deltaX = 0.0f;
                float deltaY = 1.0f;
                if (Alt)
                {
                    deltaY = 10.0f;
                }
                return KDPaletteUtil.GShortCutTranslateDown(deltaX, deltaY);
            }
            //下
            else if (ContainKey(Key.Down) && !Ctrl && !Shift)
            {
                float deltaX = 0.0f;
                float deltaY = -1.0f;
                if (Alt)
                {
                    deltaY = -10.0f;
                }
                return KDPaletteUtil.GShortCutTranslateDown(deltaX, deltaY);
            }

            // No arrow key is down, or Ctrl or Shift blocked every branch.
            return false;
        }

        /// <summary>
        /// Reads the live keyboard state rather than the key carried by the current event, so it is
        /// also true for a key still held from an earlier press.
        /// </summary>
        public bool ContainKey(Key key)
        {
            return Keyboard.IsKeyDown(key);
        }

        //判断大写小写
        public bool IsCapitalLetter(Key key)
        {
            // Caps Lock and Shift cancel each other. Caps on without Shift gives true, Caps on
            // with Shift gives false, Caps off with Shift gives true, and both off gives false.
            bool isCapital = false;
            // The Caps Lock key itself always yields false.
            if (key != Key.Capital)
            {
                // Toggled reflects the lock state, not whether Caps Lock is being held down.
                if ((Keyboard.GetKeyStates(Key.Capital) & KeyStates.Toggled) > 0)
                {
                    if (Shift)
                    {
                        isCapital = false;
                    }
                    else
                    {
                        isCapital = true;
                    }
                }
                else if (!Shift)
                {
                    isCapital = false;
                }
                else
                {
                    isCapital = true;
                }
            }

            return isCapital;
        }

        #endregion

        #region Message

        /// <summary>
        /// Creates a new KDThread on each call and keeps it in queueThread. The loop it runs has no
        /// exit.
        /// </summary>
        public void StartShowQueueMessageThread()
        {
            queueThread = new KDThread(QueueMessageShow, "QueueMessageShowThread");
            queueThread.Start();
        }

        private void QueueMessageShow()
        {
            // Runs for the life of the thread, checking every 500 ms while MessageQueue is empty.
            while (true)
            {
                if (MessageQueue.Count == 0)
                {
                    Thread.Sleep(500);
                }
                else
                {
                    // A failed TryDequeue simply leads to the next loop pass instead of throwing.
                    if (MessageQueue.TryDequeue(out var currentMessage))
                    {
                        // Invoke blocks this thread until the window has been focused and the
                        // message displayed on the UI thread.
                        this.Dispatcher.Invoke(() =>
                        {
                            this.Focus();
                            MessageDisplay.DisplayMessage(currentMessage.MessageObject.ParentWindow, currentMessage.MessageObject.MessageBody);
                        });

                        // Sleeps for the message's own display length in seconds, so the next
                        // message cannot replace it early. A length of 3 holds the queue for 3000
                        // ms, and 0 moves straight on.
                        Thread.Sleep(currentMessage.MessageObject.MessageShowLength * 1000);
                    }

                }
            }
        }

        /// <summary>
        /// 添加一个消息
        /// </summary>
        /// <param name="newMessage"></param>
        public static void AddNewMessage(Logic.QueueMessage.MessageQueueItem newMessage)
        {
            // Waits up to one second for the shared lock. If the lock is not obtained, the message
            // is discarded without being queued.
            if (Monitor.TryEnter(lockObj, 1000))
            {
                //如果本条信息的同等信息已经插入队列且尚未过期，则不加入该消息
                if (RecentMessageItem != null && RecentMessageItem.MessageObject != null)
                {
                    // A message equal to the most recently queued one is suppressed while that one
                    // is still within its display length. A different message is always queued and
                    // becomes the new reference.
                    if (RecentMessageItem.MessageObject.Equals(newMessage.MessageObject))
                    {
                        // Example: the previous equal message was added at t=0 s with
                        // MessageShowLength 3, giving a cut-off of 3 s. A copy added at t=2 s or
                        // t=3 s is dropped, and one added at t=4 s is queued.
                        if (RecentMessageItem.AddDatetime.AddSeconds(RecentMessageItem.MessageObject.MessageShowLength) < newMessage.AddDatetime)
                        {
                            MessageQueue.Enqueue(newMessage);
                            RecentMessageItem = newMessage;
                        }
                    }
                    else
                    {
                        MessageQueue.Enqueue(newMessage);
                        RecentMessageItem = newMessage;
                    }
                }
                else
                {
                    // Covers the first message, or a previous message with no MessageObject, where
                    // there is nothing to compare against.
                    MessageQueue.Enqueue(newMessage);
                    RecentMessageItem = newMessage;
                }

                // Released only on the path where TryEnter succeeded.
                Monitor.Exit(lockObj);
            }
        }

        #endregion

        #region 3D

        private void Btn3d_Click(object sender, RoutedEventArgs e)
        {
            // Only a structure that MoleculeWrong accepts is converted. Otherwise a modal notice
            // with the convert3dElementWrong text is shown and nothing else changes.
            if (!KDPaletteUtil.MoleculeWrong())
            {
                Show3D();
            }
            else
            {
                string mgs = this.FindResource("convert3dElementWrong") as string;
                loadMsgToast = new MessageWindow(mgs)
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    FontSize = 14,
                    TextFontFamily = new FontFamily("Microsoft YaHei")
                };

                loadMsgToast.ShowDialog();
            }
        }

        /// <summary>
        /// 将二维json转换为三维json
        /// </summary>
        /// <param name="kdjson">二维json</param>
        public static string KD2DJsonTo3DJson(string kdjson)
        {
            // Any failure in the conversion chain, including JSON parsing, yields an empty string
            // instead of an exception. Show3D then deserializes it to null and takes its failure
            // branch.
            string ret = "";
            try
            {
                // The 2D document is first rendered as KC3 file content. Its JSON wrapper is
                // parsed as KDDataJsonModel, and its Content goes to Mol2dTo3D, which returns a
                // native string pointer.
                IntPtr ptr = KDDataLibUtil.Mol2dTo3D(JsonConvert.DeserializeObject<KDDataJsonModel>(StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertKDJson2FileContent(kdjson, FileType.KC3, false, false, false, true))).Content);
                // The 3D result is turned back into the application's JSON form. This call also
                // returns a native pointer.
                IntPtr ptr3 = KDDataLibUtil.Convert3DJson2Json(StringConvertTool.IntPtrToStringUniString(ptr));

                ret = StringConvertTool.IntPtrToStringUniString(ptr3);

                // Both pointers are freed with FreeHGlobal only after the final string has been
                // copied out of ptr3.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr3);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }
            catch
            {
                ret = "";
            }

            return ret;
        }

        public void Show3D()
        {
            //预先设置两个菜单按钮的状态
            bool oldEditViewEnabled = mEditView3D.IsEnabled;
            // The current enabled states are saved so that the restore paths put the controls back
            // as they were, not simply enabled.
            bool oleBtn3DEnabled = btn3d.IsEnabled;

            // Both 3D entry points stay disabled until Show3DAsync or the empty-document path
            // below restores them.
            mEditView3D.IsEnabled = false;
            btn3d.IsEnabled = false;

            //计算转换过程中的提示
            string mgs = this.FindResource("converting3dTip") as string;
            loadMsgToast = new MessageWindow(mgs)
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                FontSize = 14,
                TextFontFamily = new FontFamily("Microsoft YaHei")
            };

            // The toast is shown with Show. It is closed later by Show3DAsync through
            // Dismiss.
            loadMsgToast.Show();

            // result is set to 1 just before a worker is started below and back to 0 by that
            // worker's first statement. A call that arrives in that window stops here.
            if (result == 1)
            {
                return;
            }

            //关闭旧的3D窗口
            if (ralteTec3DMainWindow != null)
            {
                // A previous 3D window is closed first, and its Closed handler clears
                // ThreeDWindowVisibleStatus.
                ralteTec3DMainWindow.Close();
            }

            // Without an active palette there is nothing to convert.
            if (RalteTecPalette.Instance == null)
            {
                return;
            }

            // 获取到可用的kdjson字符串
            var kdSelJson = KDPaletteUtil.GetSelectedMoleculeElementsJson();

            // 如果是""或者将选中部分转换为3d化学式是否得到有效的的模型
            string kdJson = string.IsNullOrEmpty(kdSelJson) ? KDPaletteUtil.GetAllElementsJson() : kdSelJson;
            // With neither a selection nor any element, a message is shown and the saved control
            // states are restored before returning.
            if (String.IsNullOrEmpty(kdJson))
            {
                string mgs2 = this.FindResource("convert3dErrorTip_No_ChemEle") as string;
                ViewLogic.ShowMessage(this, mgs2);

                mEditView3D.IsEnabled = oldEditViewEnabled;
                btn3d.IsEnabled = oleBtn3DEnabled;

                return;
            }

            result = 1;

            //创建一个线程，等待3D分子计算完成后再打开3D视图
            KDThread kdThread = new KDThread(() =>
            {
                // Cleared as soon as the worker starts, before the slow conversion.
                result = 0;

                // KD2DJsonTo3DJson returns an empty string on failure, which deserializes to null
                // and leads to the else branch below.
                KDDataJsonModel kdModel = JsonConvert.DeserializeObject<KDDataJsonModel>(KD2DJsonTo3DJson(kdJson));

                // Code 0 is the only value treated as a successful conversion.
                if (kdModel != null && kdModel.Code == 0)
                {
                    try
                    {
                        var model = JsonConvert.DeserializeObject<ThreeDJsonModel>(kdModel.KDJson);

                        // Each node's coordinates are converted with CM2PX, and the node is given
                        // its element record and colour. A Type missing from AllAtomDictionary
                        // throws and lands in the catch.
                        for (int i = 0; i < model.Nodes.Count; i++)
                        {
                            KDNode node = model.Nodes[i];
                            node.Point.X = CalcHelper.CM2PX(node.Point.X);
                            node.Point.Y = CalcHelper.CM2PX(node.Point.Y);
                            node.Point.Z = CalcHelper.CM2PX(node.Point.Z);
                            node.Atom = KDPeriodicTableDB.AllAtomDictionary[node.Type];
                            node.ColorHex = node.Atom.ColorHex;
                        }

                        // Called from the worker thread; Show3DAsync moves the work onto the UI
                        // thread itself.
                        Show3DAsync(model, true, oldEditViewEnabled, oleBtn3DEnabled);
                    }
                    catch(Exception ex)
                    {
                        Console.WriteLine(ex.Message ?? "");

                        // Both failure paths wait two seconds, show convert3dErrorTip_Filed, then
                        // call Show3DAsync with isShow false, so only the controls and the toast
                        // are reset.
                        Thread.Sleep(2000);

                        var mgs2 = this.FindResource("convert3dErrorTip_Filed") as string;
                        ShowMessageAsync(mgs2, true);

                        Show3DAsync(null, false, oldEditViewEnabled, oleBtn3DEnabled);
                    }
                }
                else
                {
                    Thread.Sleep(2000);

                    var mgs = this.FindResource("convert3dErrorTip_Filed") as string;
                    ShowMessageAsync(mgs, true);

                    Show3DAsync(null, false, oldEditViewEnabled, oleBtn3DEnabled);
                }
            }, "MainWindow.3D");

            kdThread.Start();
        }

        public void Show3DAsync(ThreeDJsonModel jsonModel, bool isShow, bool edit3DEnable, bool btn3DEnable)
        {
            // Invoke runs the body synchronously on the UI thread, so the calling worker waits
            // until the window exists and the toast is gone.
            this.Dispatcher.Invoke(new Action<ThreeDJsonModel>((model) =>
            {
                if (isShow)
                {
                    ralteTec3DMainWindow = new RalteTec3DMainWindow()
                    {
                        Owner = this
                    };
                    // The Closed handler clears ThreeDWindowVisibleStatus when the user closes the
                    // window.
                    ralteTec3DMainWindow.Closed += RalteTec3DMainWindow_Closed;

                    // The visibility flag is raised only while structure editing is checked;
                    // otherwise it keeps its previous value.
                    if (btnStructureEdit.IsChecked)
                    {
                        ThreeDWindowVisibleStatus = true;
                    }

                    ralteTec3DMainWindow.Show3DView(model);
                }

                // Runs on success and on failure alike, restoring the states captured in Show3D.
                mEditView3D.IsEnabled = edit3DEnable;
                btn3d.IsEnabled = btn3DEnable;

                // The toast is dismissed and the field cleared, so a later call finds null and
                // skips this step.
                if (loadMsgToast != null)
                {
                    loadMsgToast.Dismiss();
                    loadMsgToast = null;
                }
            }), new object[]
            {
                jsonModel
            });
        }

        private void RalteTec3DMainWindow_Closed(object sender, EventArgs e)
        {
            ThreeDWindowVisibleStatus = false;
        }

        #endregion

        #region CloudSwither

        private void BtnCloudLogin_Click(object sender, RoutedEventArgs e)
        {
            ShowLoginWindow();
        }

        /// <summary>
        /// Passes the filter text to GetCloudFiltedMarkList and returns its list, or null,
        /// unchanged.
        /// </summary>
        private List<FileMarkItemModel> CloudFileMarkManageWindow_FetchFilterMarksList(string markContentText)
        {
            return GetCloudFiltedMarkList(markContentText);
        }

        private List<FileMarkItemModel> GetCloudFiltedMarkList(string markContentText)
        {
            // The handle is reset when it is not closed, so the WaitOne below waits for this
            // request's signal rather than an earlier one.
            if (!getCloudAllMarksModelAutoEvent.SafeWaitHandle.IsClosed)
            {
                getCloudAllMarksModelAutoEvent.Reset();
            }

            List<FileMarkItemModel> returnList = new List<FileMarkItemModel>();

            // The fetch runs on the thread pool while this thread blocks. WaitOne has no timeout,
            // so the caller waits until GetAllMarksResultAsync signals.
            Task.Factory.StartNew(GetAllMarksResultAsync);

            if (getCloudAllMarksModelAutoEvent.WaitOne())
            {
                // allMyMarks is replaced only after a successful response, so after a failed fetch
                // the filter runs over the previous list. A null or empty list yields null rather
                // than an empty list.
                if (allMyMarks != null && allMyMarks.Count > 0)
                {
                    List<CloudAllMarksModel> listFiltedCloudAllMarksModel = new List<CloudAllMarksModel>();
                    foreach (var itemCloudAllMarksModel in allMyMarks)
                    {
                        // String.Contains is ordinal and case-sensitive. "ab" matches "cab" but
                        // not "AB", and an empty filter matches every mark with non-null content.
                        if (itemCloudAllMarksModel.MarkContent != null && itemCloudAllMarksModel.MarkContent.Contains(markContentText))
                            listFiltedCloudAllMarksModel.Add(new CloudAllMarksModel
                            {
                                MarkID = itemCloudAllMarksModel.MarkID,
                                MarkContent = itemCloudAllMarksModel.MarkContent,
                                RefNumber = itemCloudAllMarksModel.RefNumber
                            });
                    }
                    // Matches are copied into FileMarkItemModel with MarkKeepStatus "Original".
                    // RefNumber stays in the intermediate list and is not carried over.
                    foreach (var itemCloudAllMarksModel in listFiltedCloudAllMarksModel)
                    {
                        returnList.Add(new FileMarkItemModel
                        {
                            MarkID = itemCloudAllMarksModel.MarkID,
                            MarkContent = itemCloudAllMarksModel.MarkContent,
                            MarkKeepStatus = "Original"
                        });
                    }

                    // An empty list is returned when marks exist but none match.
                    return returnList;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        private async void GetAllMarksResultAsync()
        {
            // The tuple holds the request-level response and the parsed payload, and both must
            // report success before allMyMarks is replaced.
            var (response,netList) = await CloudFileResultHelper.GetAllMarks();
            if (response.IsSuccess && netList.IsOk())
            {
                List<CloudAllMarksModel> result = netList.Data;
                allMyMarks = result;
            }
            // Set on both success and failure, so the waiting caller wakes either way.
            if (!getCloudAllMarksModelAutoEvent.SafeWaitHandle.IsClosed)
            {
                getCloudAllMarksModelAutoEvent.Set();
            }
        }
        #endregion

        #region DrawSetting
        public static void InitDrawSetting()
        {
            // Writes a default GFormatValue as JSON only when the settings file is missing. An
            // existing file is never overwritten.
            if (!File.Exists(PathConfig.DrawSettingPath))
            {
                GFormatValue formatValue = new GFormatValue();

                File.WriteAllText(PathConfig.DrawSettingPath, JsonHelper.Serializer(formatValue));
            }
        }

        /// <summary>
        /// 设置默认规则/国家化学规则/自定义规则
        /// </summary>
        /// <param name="needConfirm">是否需要确认</param>
        private void SetDrawSettings(bool needConfirm)
        {
            // A true result stops here, before any format is read or the dialog opened.
            if (CheckPaletteInstanceAndNotice()) return;

            // The palette's current format is read as JSON and used to prefill the dialog.
            GFormatValue oldFormatValue = JsonConvert.DeserializeObject<GFormatValue>(KDPaletteUtil.GetFormatValue());

            // The dialog title is the entry in allDrawPalettes keyed by the active palette's Pid.
            DrawSettingWindow dsw = new DrawSettingWindow(allDrawPalettes[RalteTecPalette.Instance.Pid].Title)
            {
                Owner = this
            };
            dsw.SetOldData(oldFormatValue.FixedLength,
              oldFormatValue.Spacing,
              oldFormatValue.LineWidth,
              oldFormatValue.BoldWidth,
              oldFormatValue.MarginWidth,
              oldFormatValue.HashSpacing,
              oldFormatValue.ChainsAngle,
              oldFormatValue.TextFontName,
              oldFormatValue.TextFontStyle,
              oldFormatValue.TextFontSize,
              oldFormatValue.AtomFontName,
              oldFormatValue.AtomFontStyle,
              oldFormatValue.AtomFontSize);
            // Each SettingChanged from the dialog goes through the confirmation in
            // SetPalleteDrawSetting.
            dsw.SettingChanged += (GFormatValue fmtValue) =>
            {
                //是否修改已有文档
                SetPalleteDrawSetting(fmtValue, needConfirm);
            };

            dsw.ShowDialog();
        }

        private void SetPalleteDrawSetting(GFormatValue fmtValue, bool needConfirm)
        {
            if (CheckPaletteInstanceAndNotice()) return;

            ThreeButtonConfirmWindow confirmWindow = new ThreeButtonConfirmWindow
            {
                Owner = this,

                ConfirmTipText = this.FindResource("dswChangeAllSettingTipText") as string,
                SureButton1Text = this.FindResource("dswChangeAllSettingNoChange") as string,

                SureButton2Text = this.FindResource("dswChangeAllSettingChange") as string
            };
            var result = confirmWindow.ShowDialog();
            // Only a true dialog result applies anything. Closing or cancelling leaves the palette
            // and the stored values unchanged.
            if (result.HasValue && result.Value)
            {
                // The format is set on the palette and stored in VarConfig and otherUIConfig. Only
                // Button2 also calls ApplyFormat; Button1 stops after storing.
                KDPaletteUtil.SetFormat(fmtValue.ToJson());
                VarConfig.LastSettedFormatValue = fmtValue;
                otherUIConfig.formatValue = fmtValue;
                if (confirmWindow.ClickedButton == ThreeButtonWindowClickButton.Button2)
                {
                    KDPaletteUtil.ApplyFormat();
                }
                ShowMessage(this.FindResource("dswSettingSuccess") as string);
            }
        }

        /// <summary>
        /// 设置默认规则
        /// </summary>
        /// <param name="needConfirm"></param>
        private void SetDrawSettingDocRalteTec(bool needConfirm)
        {
            // Sends the built-in preset from GetRalteTecDrawSettingDoc through the same
            // confirmation path.
            SetPalleteDrawSetting(GetRalteTecDrawSettingDoc(), needConfirm);
        }

        /// <summary>
        /// 设置 1996规则
        /// </summary>
        /// <param name="needConfirm"></param>
        private void SetDrawSettingDoc96(bool needConfirm)
        {
            // Same path as above, using the Get96DrawSettingDoc preset.
            SetPalleteDrawSetting(Get96DrawSettingDoc(), needConfirm);
        }

        private GFormatValue GetRalteTecDrawSettingDoc()
        {
            // The two presets share the chain angle and font settings and differ in the length
            // values and DocumentType.
            GFormatValue formatValue = new GFormatValue()
            {
                FixedLength = "0.78",
                Spacing = "12",
                LineWidth = "0.0312",
                BoldWidth = "0.0936",
                MarginWidth = "0.0312",
                HashSpacing = "0.0624",
                ChainsAngle = 120,
                TextFontName = "Arial",
                TextFontStyle = 1,
                TextFontSize = 10,
                AtomFontName = "Arial",
                AtomFontStyle = 1,
                AtomFontSize = 10,
                DocumentType = (int)KDFormatType.KDRalteTec
            };

            return formatValue;
        }

        private GFormatValue Get96DrawSettingDoc()
        {
            return new GFormatValue()
            {
                FixedLength = "0.508",
                Spacing = "18",
                LineWidth = "0.021",
                BoldWidth = "0.071",
                MarginWidth = "0.056",
                HashSpacing = "0.088",
                ChainsAngle = 120,
                TextFontName = "Arial",
                TextFontStyle = 1,
                TextFontSize = 10,
                AtomFontName = "Arial",
                AtomFontStyle = 1,
                AtomFontSize = 10,
                DocumentType = (int)KDFormatType.KD96
            };
        }

        #endregion

        //皮肤重绘
        private void PaletteRefresh()
        {
        }

        #region FileManager

        public void FileManageExecuteScript(string funcName, params object[] parameter)
        {
            // Scripts run only after fileManagerLoaded is set. Earlier calls are dropped, not
            // queued.
            if (fileManagerLoaded)
            {
                // With params, a call without extra arguments passes an empty array, not null, and
                // takes the second branch. Null arrives only when null is passed explicitly.
                if (parameter == null)
                {
                    fileManageBrowser.ExecuteScriptAsync(funcName);
                }
                else
                {
                    fileManageBrowser.ExecuteScriptAsync(funcName, parameter);
                }
            }
        }

        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Returning false lets CEF carry on with its normal close.
            return false;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
            // The handlers are attached through the window's Dispatcher, the thread that owns
            // fileManageBrowser. InitCloudFileManage attaches the same two handlers.
            Dispatcher.Invoke(() =>
            {
                fileManageBrowser.FrameLoadEnd += FileManageBrowser_FrameLoadEnd;
                fileManageBrowser.LoadError += FileManageBrowser_LoadError;
            });
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
            bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            //在当前窗口打开
            newBrowser = this.fileManageBrowser;
            return false;
        }

        /// <summary>
        /// 初始化云端文件管理的web控件
        /// </summary>
        public void InitCloudFileManage()
        {
            // The body runs only while fileManageBrowser is null; later calls find the browser
            // already created and do nothing.
            if (fileManageBrowser == null)
            {
                //初始化文件管理的 web控件
                var url = PathConfig.FileManagePath;
                fileManageBrowser = new RalteTecWebBrowser(url);
                fileManageBrowser.Focus();
                var set = new CefSharp.BrowserSettings(false)
                {
                    FileAccessFromFileUrls = CefState.Enabled,
                    UniversalAccessFromFileUrls = CefState.Enabled,
                    WebSecurity = CefState.Enabled,
                    LocalStorage = CefState.Enabled
                };
                // Legacy binding makes the object registered below reachable from page script as
                // FileManageJs. isAsync false registers it for synchronous calls.
                fileManageBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
                fileManageBrowser.BrowserSettings = set;
                fileManageBrowser.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                fileManageBrowser.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                JsObject.FileManageObject fileManageObject = new JsObject.FileManageObject(this);
                fileManageBrowser.JavascriptObjectRepository.Register("FileManageJs", fileManageObject, isAsync: false, options: null);

                // The browser is placed in cloudFileManageHost, and the host is made visible at
                // once.
                cloudFileManageHost.Children.Add(fileManageBrowser);
                cloudFileManageHost.Visibility = Visibility.Visible;

                fileManageBrowser.FrameLoadEnd += FileManageBrowser_FrameLoadEnd;
                fileManageBrowser.LoadError += FileManageBrowser_LoadError;
            }
        }

        #endregion
    }
}
