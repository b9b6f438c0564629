/*
 * Manages the sup edit panel of the main window. It builds one SupEditButton per stored group,
 * tracks the group being edited in EditSupModel, and saves the palette's current drawing back into
 * that group. Saving reads the palette JSON and derives Smiles and a 90x90 PNG thumbnail. It packs
 * everything into a temporary kdx file whose bytes go onto the group as base64, then inserts or
 * updates the database row on the window's thread and refreshes the button. A null model or a
 * Rowid of -1 marks a group that exists only in the list and not yet in the database; rename,
 * star, edit and delete all branch on that.
 */
namespace RalteTec.WpfForm
{
    using RalteTec.Config;
    using RalteTec.DAL;
    using RalteTec.Model;
    using RalteTec.WpfForm.Config;
    using RalteTec.WpfForm.CoreDataLibImpl;
    using RalteTec.WpfForm.Export;
    using RalteTec.WpfForm.KDData;
    using RalteTec.WpfForm.PublicClass;
    using TalleFen;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization.Json;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class MainWindow
    {

        #region Sup Edit Start
        /// <summary>
        /// Collects the palette content and, when a group is being edited, fills a SupContentModel
        /// and hands it to the two-argument overload along with a thumbnail path. An empty palette
        /// JSON ends the save with no effect.
        /// </summary>
        private void SupSave()
        {
            string paletteContentJsonString = KDPaletteUtil.GetAllElementsJson("");
            if (string.IsNullOrEmpty(paletteContentJsonString))
            {
                return;
            }
            // With no edited group there is nothing to attach the content to, so only the
            // changed-tab save call is made.
            if (EditSupModel == null)
            {
                if (IsTabChanged(this.GetSupTabDocument()))
                {
                    KDPaletteUtil.IsSaveFile(true, "");
                }
                return;
            }
            // The thumbnail, the kdx file and the copied PNGs are all written into this folder, so
            // it must exist first.
            if (!Directory.Exists(PathConfig.KdxTempPath))
            {
                Directory.CreateDirectory(PathConfig.KdxTempPath);
            }
            string formateValue = KDPaletteUtil.GetFormatValue("");
            SupContentModel model = new SupContentModel();
            model.paletteContentJsonString = paletteContentJsonString;
            // Both fields get the same JSON, and both are passed on to CreateKdxFile.
            model.fileContentJson = paletteContentJsonString;
            model.formateValue = formateValue;
            model.supModel = EditSupModel;
            // Only a HaveR result of exactly 1 gives 1; any other return value, including errors,
            // gives 0.
            EditSupModel.IsRHave = KDPaletteUtil.HaveR("") == 1 ? 1 : 0;

            // The native conversion returns an unmanaged string pointer, which is turned into a
            // managed string and deserialized; only its Smiles value is kept on the group.
            var dataJsonModel = JsonConvert.DeserializeObject<KDDataJsonModel>(
                    StringConvertTool.IntPtrToStringUniString(KDDataLibUtil.ConvertKDJson2Smiles(paletteContentJsonString)));
            EditSupModel.Smiles = dataJsonModel.Smiles;
         
            // The thumbnail PNG written here is copied and then deleted by the overload, so this
            // path must not be reused afterwards.
            string outputFilePath = PaleeteImageGeneric.GetThumailImage(PathConfig.KdxTempPath,
                model.paletteContentJsonString, model.formateValue, new System.Windows.Size(90, 90), ExportFactory.ExportType.PNG);
            this.SupSave(model, outputFilePath);
        }

        /// <summary>
        /// A group counts as unsaved when it is null or its Rowid is -1, for example a group just
        /// added to the list but never written to the database.
        /// </summary>
        private bool isNewModel(KDSUPGroupModel model)
        {
            if (model == null)
            {
                return true;
            }
            return model.Rowid == -1;
        }

        /// <summary>
        /// Shows the rename dialog, and nothing changes unless it closes with true. A stored group
        /// has its name written to the database. An unsaved group either becomes the new edited
        /// group with its own button (isAdd), or only has its button label updated. Passing save
        /// runs SupSave straight after selecting it.
        /// </summary>
        private void EditSupName(KDSUPGroupModel model, bool isAdd, bool save = false)
        {
            DialogWindows.SupRenameWindow supRename = new DialogWindows.SupRenameWindow();
            supRename.Owner = this;
            supRename.SetGroupModel(model);
            var result = supRename.ShowDialog();
            if (result.HasValue && result.Value == true)
            {
                if (isNewModel(model))
                {
                    model.Name = supRename.NewName;
                    UserControls.SupEditButton supEditControl = null;
                    if (isAdd)
                    {
                        //remove the previous unsaved sup item:
                        if (isNewModel(EditSupModel))
                        {
                            supEditControl =
                             this.FindSupItem(EditSupModel);
                            if (supEditControl != null)
                            {
                                this.SupEditListView.Children.Remove(supEditControl);
                            }
                        }
                        else {
                            // The previous group is stored, so its document may be saved first;
                            // the palette is then emptied for the new group.
                            if (IsTabChanged(this.GetSupTabDocument()))
                            {
                                KDPaletteUtil.IsSaveFile(true, "");
                            }
                            KDPaletteUtil.UpdateFileContent(
                             "", "", RalteTecPalette.Instance.Pid);
                        }
                        // EditSupModel must point at the new group before SupEdit and SupSave run,
                        // because SupSave reads it to decide what to save.
                        EditSupModel = model;
                        supEditControl =
                            this.addSupItem(model);
                        this.SupEdit(supEditControl,model);
                        if (save)
                        {
                            this.SupSave();
                        }
                    }
                    else
                    {
                        supEditControl =
                          this.FindSupItem(model);
                        if (supEditControl != null)
                        {
                            supEditControl.SetName(model.Name);
                        }
                    }

                }
                else
                {
                    model.Name = supRename.NewName;
                    // The button is refreshed only when the database reports that the update
                    // succeeded.
                    if (this.CSUPGroupTableDB.UpdateGCSUPGroupName(
                        model.Rowid, supRename.NewName))
                    {
                        this.UpdateSupBtnView(model);
                    }
                }
               
            }
            
        }


        /// <summary>
        /// Asks for confirmation with the sup_delete_hint text. The button is removed only when the
        /// database delete succeeds. Deleting the group being edited also clears EditSupModel and
        /// empties the palette, so a later SupSave does not target the removed row.
        /// </summary>
        private void DeleteSup(UserControls.SupEditButton sender,KDSUPGroupModel model)
        {
            if (model == null)
            {
                return;
            }
            var confirimWindow = new DialogWindows.ConfirmWindow(this.FindResource("sup_delete_hint") as string);

            confirimWindow.Owner = this;
            var result = confirimWindow.ShowDialog();
            if (result.HasValue && result.Value == true)
            {
                if (this.CSUPGroupTableDB.DeleteGCSUPGroup(model.Rowid))
                {
                    if (EditSupModel != null &&
                        model.Rowid == EditSupModel.Rowid)
                    {
                        EditSupModel = null;
                        if (IsTabChanged(this.GetSupTabDocument()))
                        {
                            KDPaletteUtil.IsSaveFile(true, "");
                        }
                        KDPaletteUtil.UpdateFileContent(
                            "", "", RalteTecPalette.Instance.Pid);
                    }
                    this.SupEditListView.Children.Remove(sender as UIElement);
                }
            }
        }



        /// <summary>
        /// Builds the stored content for the group and then persists it. Any exception in the file
        /// steps is swallowed, and the database step below still runs with whatever fields were
        /// set.
        /// </summary>
        private void SupSave(SupContentModel model, string pngFilePath)
        {
            try
            {
                // The "N" format gives 32 hex digits without hyphens, so each save writes a fresh
                // copy that does not collide with earlier files.
                string path1 = Path.Combine(PathConfig.KdxTempPath, Guid.NewGuid().ToString("N") + "fs.png");
                File.Copy(pngFilePath, path1);
                // The kdx path is fixed, so every save reuses the same file name and deletes the
                // file once its bytes are read.
                string kdxOutputPath = Path.Combine(PathConfig.KdxTempPath, "sup_custom.kdx");
                bool tag = this.CreateKdxFile(kdxOutputPath,
                    model.paletteContentJsonString,
                    model.fileContentJson, model.formateValue, path1);
                if (tag)
                {
                    using (FileStream fs = new FileStream(
                      kdxOutputPath, FileMode.Open, FileAccess.Read))
                    {
                        var fileBytes = new byte[fs.Length];
                        fs.Read(fileBytes, 0, (int)fs.Length);
                        string base64File = Convert.ToBase64String(fileBytes);
                        // The whole kdx file is kept on the group as base64 text rather than as a
                        // file path.
                        model.supModel.kdxFileBytes = base64File;
                    }
                    File.Delete(kdxOutputPath);
                    #region gen sup thumb image
                    string outputFilePath = Path.Combine(PathConfig.KdxTempPath, Guid.NewGuid().ToString("N") + "is.png");
                    File.Copy(pngFilePath, outputFilePath);
                    // The thumbnail is stored as a PNG data URI, and SetThumImage later receives
                    // this exact string.
                    model.supModel.Base64String = ImageFileToBase64(outputFilePath);
                    File.Delete(outputFilePath);
                    #endregion
                }
                // delete the temp png file :
                File.Delete(pngFilePath);
            }
            catch (Exception)
            {

            }
            // Invoke runs the database write and the UI refresh synchronously on the window's
            // dispatcher thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                KDSUPGroupModel groupModel = model.supModel;
                // Content is emptied before storing, since the drawing now lives in kdxFileBytes
                // and Base64String.
                groupModel.Content = "";
                bool isSucess = false;
                // Unsaved groups are inserted and stored groups are updated by Rowid.
                if (this.isNewModel(groupModel))
                {
                    isSucess = this.CSUPGroupTableDB.AddGCSUPGroup(groupModel);
                }
                else
                {
                    isSucess = this.CSUPGroupTableDB.UpdateGCSUPGroup(groupModel);
                }
                if (isSucess)
                {
                    this.InitSupToolData();
                    if (IsTabChanged(this.GetSupTabDocument()))
                    {
                        KDPaletteUtil.IsSaveFile(true, "");
                    }
                    this.UpdateSupBtnView(groupModel);
                }

            }));


        }

        /// <summary>
        /// Reads the whole file, base64-encodes it and prefixes "data:image/png;base64," unless the
        /// encoded text already contains it. The pattern has no regex metacharacters, so the check
        /// is a plain substring match. An empty file gives an empty string with no prefix.
        /// </summary>
        private string ImageFileToBase64(string path)
        {
            using (FileStream fs = new FileStream(
            path, FileMode.Open, FileAccess.Read))
            {
                byte[] fileBytes = new byte[fs.Length];
                fs.Read(fileBytes, 0, (int)fs.Length);
                string base64File = Convert.ToBase64String(fileBytes);

                string IMG_URI = "data:image/png;base64,";
                if (base64File != null && base64File.Length > 0)
                {
                    if (!Regex.IsMatch(base64File, IMG_URI))
                    {
                        base64File = IMG_URI + base64File;
                    }
                }
                return base64File;
            }

        }

        /// <summary>
        /// Updates the thumbnail and name of the button for this group's Rowid; does nothing if no
        /// button matches.
        /// </summary>
        private void UpdateSupBtnView(KDSUPGroupModel supModel)
        {
            UserControls.SupEditButton supControl =
                this.FindSupItem(supModel);
            if (supControl != null)
            {
                supControl.SetThumImage(supModel.Base64String);
                supControl.SetName(supModel.Name);
            }
        }

        /// <summary>
        /// Linear scan that returns the first button whose Tag model has the same Rowid. All
        /// unsaved groups share Rowid -1, so asking for an unsaved group returns the first unsaved
        /// button in the list.
        /// </summary>
        private UserControls.SupEditButton FindSupItem(KDSUPGroupModel groupModel)
        {
            if (groupModel == null)
            {
                return null;
            }
            for (int i = 0; i < this.SupEditListView.Children.Count; i++)
            {
                UIElement element = this.SupEditListView.Children[i];
                if (element is UserControls.SupEditButton)
                {
                    UserControls.SupEditButton supControl =
                        (element as UserControls.SupEditButton);
                    KDSUPGroupModel model = supControl.Tag as KDSUPGroupModel;
                    if (model != null && model.Rowid == groupModel.Rowid)
                    {
                        return supControl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the list from every stored group, skipping rows with IsDelete equal to 1. A
        /// group whose button fails to build is skipped and the rest still load.
        /// </summary>
        private void initSupEditListView()
        {
            this.SupEditListView.Children.Clear();
            List<KDSUPGroupModel> templatesGroups =
                    this.CSUPGroupTableDB.FindAll();
            templatesGroups = templatesGroups.Where(s => s.IsDelete != 1).ToList();
            for (int i = 0; i < templatesGroups.Count; i++)
            {
                KDSUPGroupModel model = templatesGroups[i];
                try
                {
                    this.addSupItem(model);
                }
                catch (Exception)
                {

                }
            }
          
        }

        /// <summary>
        /// Appends the button at the end of the panel and wires its edit, delete, star and rename
        /// events to the handlers below.
        /// </summary>
        private UserControls.SupEditButton addSupItem(KDSUPGroupModel groupModel)
        {
            UserControls.SupEditButton control =
                new UserControls.SupEditButton();
            control.SetSupModel(groupModel);
            control.EditClick_Callback += this.SupEdit_Click_Callback;
            control.DeleteClick_Callback += this.SupDelete_Click_Callback;
            control.StarClick_Callback += this.SupStar_Click_Callback;
            control.RenameClick_Callback += this.SupRename_Click_Callback;
            this.SupEditListView.Children.Add(control);

            return control;
        }


        /// <summary>
        /// Switching happens only when CheckChangSup returns true. An unsaved edited group loses
        /// its button here, so switching away discards it.
        /// </summary>
        private void SupEdit_Click_Callback(UserControls.SupEditButton sender, KDSUPGroupModel model)
        {
            if(CheckChangSup())
            {
                if (isNewModel(EditSupModel))
                {
                    UserControls.SupEditButton supEditControl =
                            this.FindSupItem(EditSupModel);
                    if (supEditControl != null)
                    {
                        this.SupEditListView.Children.Remove(supEditControl);
                    }
                }
                SupEdit(sender, model);
                if (IsTabChanged(this.GetSupTabDocument()))
                {
                    KDPaletteUtil.IsSaveFile(true, "");
                }
            }

        }

        /// <summary>
        /// Unchecks every button before checking the sender, so at most one button appears
        /// selected; then loads the group through SetEditSup.
        /// </summary>
        private void SupEdit(UserControls.SupEditButton sender, KDSUPGroupModel model)
        {

            for (int i = 0; i < this.SupEditListView.Children.Count; i++)
            {
                UIElement element = this.SupEditListView.Children[i];
                if (element is UserControls.SupEditButton)
                {
                    (element as UserControls.SupEditButton).SetChecked(false);
                }
            }
            sender.SetChecked(true);
            this.SetEditSup(model);
        }

        private void SupDelete_Click_Callback(UserControls.SupEditButton sender, KDSUPGroupModel model)
        {
            this.DeleteSup(sender, model);
        }

        /// <summary>
        /// Toggles IsCollection between 1 and 0. For a stored group the flag, button and tool data
        /// change only after the database call succeeds; for an unsaved group only the in-memory
        /// flag and button change.
        /// </summary>
        private void SupStar_Click_Callback(UserControls.SupEditButton sender, KDSUPGroupModel model)
        {
            if (model.IsCollection == 1)
            {
                bool isSuccess = true;
                if (!this.isNewModel(model))
                {
                    isSuccess =
                   this.CSUPGroupTableDB.SetCollect(model.Rowid, false);
                }
                if (isSuccess)
                {
                    model.IsCollection = 0;
                    sender.SetCollect(false);
                    this.InitSupToolData();
                }
            }
            else
            {
                bool isSuccess = true;
                if (!this.isNewModel(model))
                {
                    isSuccess =
                     this.CSUPGroupTableDB.SetCollect(model.Rowid, true);

                }
                if (isSuccess)
                {
                    model.IsCollection = 1;
                    sender.SetCollect(true);
                    this.InitSupToolData();
                }
            }

        }

        /// <summary>
        /// Renaming from a button never adds a group, so isAdd is false and no save is triggered.
        /// </summary>
        private void SupRename_Click_Callback(UserControls.SupEditButton sender, KDSUPGroupModel model)
        {
            this.EditSupName(model, false);
        }
        #endregion Sup Edit End

    }
}
