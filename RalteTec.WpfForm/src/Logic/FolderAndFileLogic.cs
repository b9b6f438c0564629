/*
 * Walks every work folder returned by LocalWorkFolderDBImpl and marks each one invalid or valid in
 * that store, depending on whether its FolderPath currently exists on disk. Each folder gets
 * exactly one of the two writes per run, so a folder that reappears is marked valid again. IDs are
 * narrowed with Convert.ToInt32, which throws for values outside the Int32 range.
 */
using RalteTec.WpfForm.FileMonitor.Impl;
using System;
using System.Collections.Generic;

namespace RalteTec.WpfForm.Logic
{
    class FolderAndFileLogic
    {
        //更新无效工作区域（本地文件夹是否存在）
        public static void SetInvalidItems()
        {
            LocalWorkFolderDBImpl localWorkFolderDbImpl = new LocalWorkFolderDBImpl();
            List<RalteTec.Model.FileMonitor.LocalWorkFolderModel> localWorkFolderModelList = localWorkFolderDbImpl.GetAllWorkSpace();

            foreach (RalteTec.Model.FileMonitor.LocalWorkFolderModel workFolderModel in localWorkFolderModelList)
            {

                if (!System.IO.Directory.Exists(workFolderModel.FolderPath))
                {
                    localWorkFolderDbImpl.SetFolderIsInvalid(Convert.ToInt32(workFolderModel.ID));
                }
                else
                {
                    localWorkFolderDbImpl.SetFolderNotInvalid(Convert.ToInt32(workFolderModel.ID));

                }
            }
        }

    }
}
