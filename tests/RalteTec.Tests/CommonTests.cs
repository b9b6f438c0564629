using System;
using System.Data;
using System.IO;
using System.Threading;
using RalteTec.Common;
using RalteTec.Model;
using RalteTec.Model.FileMonitor;
using Xunit;

namespace RalteTec.Tests
{
    public class CommonTests
    {
        private static DataTable FolderTable(object id, object isDefault, object createTime)
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(long));
            dt.Columns.Add("IsDefault", typeof(long));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("Name", typeof(string));
            dt.Rows.Add(id, isDefault, createTime, "work");
            return dt;
        }

        [Fact]
        public void SqliteIntegersFillIntAndLongProperties()
        {
            var time = new DateTime(2024, 5, 6, 7, 8, 9);
            var entity = FolderTable(5000000000L, 1L, time).ConvertToEntity<LocalWorkFolderModel>();
            Assert.Equal(5000000000L, entity.ID);
            Assert.Equal(1, entity.IsDefault);
            Assert.Equal(time, entity.CreateTime);

            var list = FolderTable(5000000000L, 1L, time).DataTableToList<LocalWorkFolderModel>();
            Assert.Equal(5000000000L, list[0].ID);
            Assert.Equal("work", list[0].Name);
        }

        [Fact]
        public void JsonRoundTripsAndFallsBackOnBadInput()
        {
            var json = JsonHelper.Serializer(new LocalWorkFolderModel { Name = "化学" });
            Assert.Contains("\\u5316", json);
            Assert.Equal("化学", JsonHelper.Deserializer<LocalWorkFolderModel>(json).Name);
            Assert.Null(JsonHelper.Deserializer<LocalWorkFolderModel>("{not json").Name);
        }

        [Fact]
        public void ThreeDModelCloneStandsApartFromTheRead()
        {
            var model = JsonHelper.Deserializer<ThreeDJsonModel>("{\"nodes\":[{\"index\":1,\"type\":\"C\"}]}");
            var clone = (ThreeDJsonModel)model.Clone();
            clone.Nodes[0].BondList.Add(new KDBond());
            Assert.Empty(model.Nodes[0].BondList);
        }

        [Fact]
        public void StringConversionsFallBackAndCheckEmail()
        {
            Assert.Equal(0, "12a".ToInt());
            Assert.Equal(12L, "12".ToLong());
            Assert.True("a.b@c.com".CheckEmail());
            Assert.False("a@b".CheckEmail());
        }

        [Fact]
        public void KDThreadsDoNotKeepTheProcessAlive()
        {
            bool background = false;
            var done = new ManualResetEventSlim();
            new KDThread(() => { background = Thread.CurrentThread.IsBackground; done.Set(); }, "test").Start();
            Assert.True(done.Wait(5000));
            Assert.True(background);
        }

        [Fact]
        public void TextFilesReadBackAndMissingReadsEmpty()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Assert.Equal("", TextFileHelper.ReadFile(path));
            TextFileHelper.WriteFile(path, "abc");
            Assert.Equal("abc", TextFileHelper.ReadFile(path));
            File.Delete(path);
        }
    }
}
