/*
 * A tree node with both work-folder fields (id, name, counts) and file fields (id, dates, MD5,
 * identity code, SMILES, thumbnail, path, type, size). Children holds nested nodes of the same
 * type, so the tree can go to any depth, and Marks_List holds the node's marks.
 */
using RalteTec.Model.FileMonitor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RalteTec.WpfForm.Model
{
    public class TreeViewFileItemModel
    {
        public long WorkFolderID { get; set; }
        public string WorkFolderName { get; set; }
        public long WorkFolderAllFileCount { get; set; }
        public long FileCount { get; set; }
        public long ID { get; set; }
        public string FileName { get; set; }
        public DateTime FileModifyDatetime { get; set; }
        public string FileMD5 { get; set; }
        public string IdentityCode { get; set; }
        public DateTime FileCreateDatetime { get; set; }
        public string Smiles { get; set; }
        public string ThumbNail { get; set; }
        public long PathId { get; set; }
        public string LocalWorkFolderPath { get; set; }
        public string FileType { get; set; }
        public string FileSize { get; set; }
        /// <summary>
        /// As an ObservableCollection, a bound tree picks up children that are added or removed; it
        /// stays null until it is assigned.
        /// </summary>
        public ObservableCollection<TreeViewFileItemModel> Children { get; set; }
        public List<AllMarksModel> Marks_List { get; set; }
        
        /// <summary>
        /// 是不是归类文件
        /// </summary>
        public bool IsGrouping { get; set; } = false;
    }
}
