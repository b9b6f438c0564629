using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using RalteTec.Common;
using RalteTec.Config;
using RalteTec.DAL;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using RalteTec.WpfForm.DBUpdate;
using RalteTec.WpfForm.FileMonitor.Impl;
using RalteTec.WpfForm.Folder;
using RalteTec.WpfForm.KDData;
using RalteTec.WpfForm.Logic;
using RalteTec.WpfForm.Model;
using RalteTec.WpfForm.OLE;
using RalteTec.WpfForm.PublicClass;
using Xunit;

// The shared connection cache (SqliteHelper.ConnDict) is pointed at a different file per test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalteTec.Tests
{
    /// <summary>
    /// 002's logic layer on copies of the databases that ship in RalteTec.WpfForm/DB.
    /// </summary>
    public class LogicTests
    {
        private static SQLiteConnection ShippedDatabase(string fileName, string connectionString)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-" + fileName);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB", fileName), path);
            var conn = new SQLiteConnection("Data Source=" + path);
            conn.Open();
            SqliteHelper.ConnDict[connectionString] = conn;
            return conn;
        }

        // PermissionDBHelper creates its tables once, in the database it meets first.
        internal static void SystemConfigDatabase()
        {
            if (!SqliteHelper.ConnDict.ContainsKey(DBConfig.SystemConfigDB))
            {
                var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "-SystemConfig.db");
                SqliteHelper.ConnDict[DBConfig.SystemConfigDB] = new SQLiteConnection("Data Source=" + path).OpenAndReturn();
            }
        }

        private static SQLiteConnection WorkFolderWithTwoFiles()
        {
            var conn = ShippedDatabase("LocalWorkFolder.db3", DBConfig.LocalWorkFolderDB);
            SqliteHelper.Execute(conn, "insert into LocalWorkFolder(Name, FileCount, FolderPath) values ('Work', 2, '/work')");
            SqliteHelper.Execute(conn, "insert into LocalFile(FileName, FileType, PathId) values ('a.kdx', 'kdx', 1), ('b.kdx', 'kdx', 1)");
            return conn;
        }

        [Fact]
        public void LocalFileDatabaseFindsRenamesAndMarksDownloads()
        {
            var conn = WorkFolderWithTwoFiles();
            var db = new LocalFileDBImpl();

            var backup = db.GetBackupModel(1);
            Assert.Equal("Work", backup.WorkFolderName);
            Assert.Equal("a.kdx", backup.FileList[0].FileName);
            Assert.Equal("/work", backup.FileList[0].LocalWorkFolderPath);
            Assert.Null(db.GetBackupModel(99));

            Assert.False(db.Update(new LocalFileModel { FileName = "b.kdx", FileType = "kdx" }, "a.kdx", "/work"));
            Assert.True(db.Update(new LocalFileModel { FileName = "c.kdx", FileType = "kdx" }, "a.kdx", "/work"));
            Assert.Equal("c.kdx", db.GetBackupModel(1).FileList[0].FileName);

            db.UpdateDownloadMarks("/work", "c.kdx");
            Assert.Equal((long)FileBackUpState.Success, SqliteHelper.ExecuteScalar(conn, "select BackupState from LocalFile where ID = 1"));
        }

        [Fact]
        public void WorkFolderIsAddedAndItsFilesFollowTheDisk()
        {
            var conn = ShippedDatabase("LocalWorkFolder.db3", DBConfig.LocalWorkFolderDB);
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.kdx"), "a");
            File.WriteAllText(Path.Combine(folder, "b.mol"), "b");
            File.WriteAllText(Path.Combine(folder, "c.txt"), "c");
            var folders = new LocalWorkFolderDBImpl();

            Assert.True(folders.Add(new LocalWorkFolderModel { Name = "Work", FolderPath = folder, CreateTime = DateTime.Now }));
            Assert.Throws<ArgumentException>(() => folders.Add(new LocalWorkFolderModel { Name = "Again", FolderPath = folder }));
            new Folder().UpdateFolderAndFileBasicInfomation(folder);
            Assert.Equal(2L, SqliteHelper.ExecuteScalar(conn, "select count(*) from LocalFile where IsRecycle = 1"));

            File.Delete(Path.Combine(folder, "b.mol"));
            new Folder().UpdateFolderAndFileBasicInfomation(folder);
            Assert.Equal("a.kdx", SqliteHelper.ExecuteScalar(conn, "select group_concat(FileName) from LocalFile where IsRecycle = 1"));
            Assert.Equal(1L, folders.GetNoAll().Single().FileCount);
        }

        [Fact]
        public void SecondPassOverAWorkFolderAddsNoRows()
        {
            var conn = ShippedDatabase("LocalWorkFolder.db3", DBConfig.LocalWorkFolderDB);
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.kdx"), "a");
            var folders = new LocalWorkFolderDBImpl();
            var model = new LocalWorkFolderModel { Name = "Work", FolderPath = folder, CreateTime = DateTime.Now };

            folders.Add(model);
            folders.AddFolder(model);
            folders.AddFolder(model);
            Assert.Equal(1L, SqliteHelper.ExecuteScalar(conn, "select count(*) from LocalFile"));
        }

        [Fact]
        public void MissingWorkFolderIsMarkedInvalidAndBack()
        {
            var conn = WorkFolderWithTwoFiles();
            var folders = new LocalWorkFolderDBImpl();

            folders.SetFolderIsInvalid(1);
            Assert.Equal("0 2", SqliteHelper.ExecuteScalar(conn, "select (select IsValid from LocalWorkFolder) || ' ' || max(IsRecycle) from LocalFile"));
            folders.SetFolderNotInvalid(1);
            Assert.Equal("1 1", SqliteHelper.ExecuteScalar(conn, "select (select IsValid from LocalWorkFolder) || ' ' || max(IsRecycle) from LocalFile"));
        }

        [Fact]
        public void ReAddedWorkFolderKeepsItsRowAndFiles()
        {
            var conn = ShippedDatabase("LocalWorkFolder.db3", DBConfig.LocalWorkFolderDB);
            var folders = new LocalWorkFolderDBImpl();
            // As WorkFolderManagerWindow adds a folder: the row, then its files.
            void AddWorkFolder(string name, string path)
            {
                var model = new LocalWorkFolderModel { Name = name, FolderPath = path, CreateTime = DateTime.Now };
                folders.Add(model);
                folders.AddFolder(model);
                new Folder().UpdateFolderAndFileBasicInfomation(path);
            }
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.kdx"), "a");

            AddWorkFolder("Work", folder);
            AddWorkFolder("Other", Directory.CreateDirectory(folder + "-other").FullName);
            folders.SetFolderIsInvalid(1);
            AddWorkFolder("Work (2)", folder);
            Assert.Equal("1 1", SqliteHelper.ExecuteScalar(conn, "select (select IsValid from LocalWorkFolder where ID = 1) || ' ' || group_concat(PathId) from LocalFile"));
        }

        [Fact]
        public void LocalFileListFiltersByNameAndTag()
        {
            var conn = WorkFolderWithTwoFiles();
            SqliteHelper.Execute(conn, "update LocalFile set FileCreateDatetime = '2024-01-02 10:00:00', FileSize = '12'");
            new AllMarksDBImpl().Add(new List<FileMarkItemModel> { new FileMarkItemModel { MarkContent = "acid" } }, 2);
            var files = new LocalFileMangeImpl();

            Assert.Equal(new[] { "a.kdx" }, files.GetLocalFileList(null, "a.", null, 1, null).Select(f => f.Name).ToArray());
            var tagged = files.GetLocalFileList(null, null, "acid", 1, null).Single();
            Assert.Equal("b.kdx", tagged.Name);
            Assert.Equal("acid", tagged.Tags.Single().MarkContent);
            Assert.Equal(2, files.GetLocalFileList(null, null, null, 1, "2025-01-01").Count);

            new AllMarksDBImpl().Add(new List<FileMarkItemModel> { new FileMarkItemModel { MarkContent = "acid, base" }, new FileMarkItemModel { MarkContent = "ester" } }, 1);
            Assert.Equal(new[] { "acid, base", "ester" }, files.GetLocalFileList(null, "a.", null, 1, null).Single().Tags.Select(t => t.MarkContent).ToArray());
            Assert.Equal("acid, base", files.GetLocalFileList(null, null, null, 1, null).Single(f => f.Name == "a.kdx").Tags[0].MarkContent);
            Assert.Equal(1, files.GetLocalFolderInfo(null, "a.", null).Single().Num);
        }

        [Fact]
        public void FileMarksAreSharedAndCounted()
        {
            WorkFolderWithTwoFiles();
            var marks = new AllMarksDBImpl();

            Assert.Equal(1, marks.Add(new List<FileMarkItemModel> { new FileMarkItemModel { MarkContent = "acid" }, new FileMarkItemModel { MarkContent = "ester" } }, 1));
            Assert.Equal(1, marks.Add(new List<FileMarkItemModel> { new FileMarkItemModel { MarkContent = "acid" } }, 2));

            Assert.Equal(new[] { "acid", "ester" }, marks.GetMarksInfo(1).Select(m => m.Marks).ToArray());
            Assert.Equal(2L, marks.GetAll().Single(m => m.Marks == "acid").RefNumber);
            Assert.Equal(1L, marks.GetAll().Single(m => m.Marks == "ester").RefNumber);
        }

        [Fact]
        public void PermissionConfigIsStoredEncryptedAndRejectsAnotherKey()
        {
            SystemConfigDatabase();
            var store = PermissionDBHelper.GetInstance();

            var encrypted = KDCryHelper.inCrypto(new KDCryptoModel { localFileNum = 20, printSetting = 1, timeStamp = 1234567 });
            Assert.True(store.AddOrUpdata(new PermissionDBModel { key = encrypted.key, value = encrypted.result, type = 0 }));

            var row = store.GetConfigByType(0);
            var config = KDCryHelper.deCrypto(row.value, row.key);
            Assert.Equal(20, config.localFileNum);
            Assert.Equal(1, config.printSetting);
            Assert.Equal(1234567ul, config.timeStamp);
            Assert.Null(KDCryHelper.deCrypto(row.value, row.key + 1));
            Assert.Null(store.GetConfigByType(1));
        }

        [Fact]
        public void StoredLoginPermissionsHoldForTwoDaysOffline()
        {
            SystemConfigDatabase();
            var start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            foreach (var (daysAgo, valid) in new[] { (1.0, true), (3.0, false), (-1.0, false) })
            {
                PermissionManager.ClearLoginStatusConfig();
                var saved = KDCryHelper.inCrypto(new KDCryptoModel { localFileNum = -1, timeStamp = (ulong)(DateTime.Now.AddDays(-daysAgo) - start).TotalMilliseconds });
                PermissionDBHelper.GetInstance().AddOrUpdata(new PermissionDBModel { key = saved.key, value = saved.result, type = 1 });
                Assert.Equal(valid, PermissionManager.IsConfigTimeValid());
            }
            PermissionManager.ClearLoginStatusConfig();
            Assert.False(PermissionManager.IsConfigTimeValid());
        }

        [Fact]
        public void KdxoObjectPacksPreviewAndDrawing()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string emf = Path.Combine(folder, "p.emf"), kdx = Path.Combine(folder, "d.kdx"), kdxo = Path.Combine(folder, "o.kdxo");
            File.WriteAllBytes(emf, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(kdx, Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
            string uuid = Guid.NewGuid().ToString("N");

            var created = new KdxObjStream(uuid, emf, kdx, kdxo);
            created.Flush();
            created.Close();
            File.SetLastWriteTimeUtc(kdxo, new DateTime(2000, 1, 1));

            var opened = new KdxObjStream(kdxo);
            opened.ExportKdxData(Path.Combine(folder, "out"));
            Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTimeUtc(kdxo));
            File.WriteAllBytes(kdx, new byte[] { 9, 8, 7 });
            opened.WriteRawData(KDXODefine.KDXO_DATA_TYPE.KDX, kdx);
            opened.Flush();
            string exported = opened.ExportKdxData(Path.Combine(folder, "out"));
            opened.Close();

            Assert.Equal(Path.Combine(folder, "out", uuid + ".kdx"), exported);
            Assert.Equal(new byte[] { 9, 8, 7 }, File.ReadAllBytes(exported));
        }

        [Fact]
        public void KdxoObjectWithAShortNameKeepsThatName()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string emf = Path.Combine(folder, "p.emf"), kdx = Path.Combine(folder, "d.kdx"), kdxo = Path.Combine(folder, "o.kdxo");
            File.WriteAllBytes(emf, new byte[] { 1 });
            File.WriteAllBytes(kdx, new byte[] { 2 });
            var created = new KdxObjStream("abc", emf, kdx, kdxo);
            created.Flush();
            created.Close();

            var opened = new KdxObjStream(kdxo);
            Assert.Equal(Path.Combine(folder, "out", "abc.kdx"), opened.ExportKdxData(Path.Combine(folder, "out")));
            string activeFolder = opened.GetActiveFolderPath();
            opened.Close();
            Directory.Delete(activeFolder);
            Assert.Equal("abc", Path.GetFileName(activeFolder));
        }

        [Fact]
        public void OldRecentFilesAreImportedOnce()
        {
            var conn = ShippedDatabase("LocalWorkFolder.db3", DBConfig.LocalWorkFolderDB);
            string xml = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(xml, "<FileList><File><Name>a.kdx</Name><Path>/work/a.kdx</Path></File></FileList>");

            new UiInfoImpl().CopyXML(xml);
            new UiInfoImpl().CopyXML(xml);
            Assert.Equal(1L, SqliteHelper.ExecuteScalar(conn, "select count(*) from RecentOpenFiles"));
            Assert.False(File.Exists(xml));
        }

        [Fact]
        public void NewColumnIsAddedOnce()
        {
            var conn = new SQLiteConnection("Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3")).OpenAndReturn();
            SqliteHelper.Execute(conn, "create table RecentOpenFiles(ID integer primary key, FileName text, FilePath text)");
            SqliteHelper.Execute(conn, "insert into RecentOpenFiles(FileName, FilePath) values ('a.kdx', '/work')");

            Assert.True(DBUpdateCommon.AddNewTableColumn(conn, "RecentOpenFiles", "Thumbnail", "text"));
            Assert.False(DBUpdateCommon.AddNewTableColumn(conn, "RecentOpenFiles", "Thumbnail", "text"));
            Assert.Equal(DBNull.Value, SqliteHelper.ExecuteScalar(conn, "select Thumbnail from RecentOpenFiles"));
        }

        [Fact]
        public void TemplateSectionsShipWithTheNineSystemSections()
        {
            ShippedDatabase("KDTemplate_V1.0.0.db", DBConfig.TemplateDB);
            var table = new KDTemplateTable();

            Assert.Empty(table.getCustomSections());
            Assert.Equal(10, table.GetMaxSection());
        }

        [Fact]
        public void RecentFilesKeepTheLatestOpenFirst()
        {
            ShippedDatabase("LocalWorkFolder.db3", DBConfig.LocalWorkFolderDB);

            RecentOpenedFileHelper.SetOpenRecent("a.kdx", "/work/a.kdx", "a.png");
            RecentOpenedFileHelper.SetOpenRecent("b.kdx", "/work/b.kdx", "b.png");
            RecentOpenedFileHelper.SetOpenRecent("a.kdx", "/work/a.kdx", "a2.png");
            RecentOpenedFileHelper.SetOpenRecentThumbnailPath("b.kdx", "/work/b.kdx", "b2.png");

            var recent = RecentOpenedFileHelper.GetAllOpenRecent(10);
            Assert.Equal(new[] { "a.kdx", "b.kdx" }, recent.Select(r => r.FileName).ToArray());
            Assert.Equal(new[] { "a2.png", "b2.png" }, recent.Select(r => r.Thumbnail).ToArray());
            Assert.Single(RecentOpenedFileHelper.GetAllOpenRecent(1));

            RecentOpenedFileHelper.RemoveInvalidOpenRecent("/work/a.kdx");
            Assert.Null(RecentOpenedFileHelper.GetOpenRecent("a.kdx", "/work/a.kdx"));
            Assert.Equal("b2.png", RecentOpenedFileHelper.GetOpenRecent("b.kdx", "/work/b.kdx").Thumbnail);
        }
    }
}
