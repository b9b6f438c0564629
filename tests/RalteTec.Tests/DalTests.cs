using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using RalteTec.Config;
using RalteTec.DAL;
using Xunit;

namespace RalteTec.Tests
{
    public class DalTests
    {
        private static SQLiteConnection NewDatabase()
        {
            // A new file per call keeps tests from seeing each other's rows, and
            // FailIfMissing=false lets SQLite create that file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3");
            var conn = SqliteHelper.GetConnection("Data Source=" + path + ";Pooling=true;FailIfMissing=false");
            SqliteHelper.Execute(conn, "create table GlobalRoaming(Id integer primary key, Country text, CountryEng text, Value text, ShortCode text)");
            SqliteHelper.Execute(conn, "insert into GlobalRoaming(Country, CountryEng, Value, ShortCode) values ('中国', 'China', '86', 'CN'), ('英国', 'United Kingdom', '44', 'GB')");
            return conn;
        }

        [Fact]
        public void CountryLookupsReadTheWorkFolderDatabase()
        {
            // Lookups read the connection cached under DBConfig.LocalWorkFolderDB, so the test
            // puts its own database in that slot.
            SqliteHelper.ConnDict[DBConfig.LocalWorkFolderDB] = NewDatabase();

            Assert.Equal("86", GlobalRoamingDAL.GetGlobalRoamingCodeByCountry("CN", "1"));
            // An unknown short code gives back the default passed as the second argument, not null
            // or an error.
            Assert.Equal("1", GlobalRoamingDAL.GetGlobalRoamingCodeByCountry("XX", "1"));
            var zh = LanguagePageConfig.LanguageCodePage[LanguageCode.Zh_cn];
            var en = LanguagePageConfig.LanguageCodePage[LanguageCode.En_us];
            Assert.Null(GlobalRoamingDAL.GetCountryNameByCountry("XX", zh));

            // Each interface lists names in its language, and the preselected country is one of them.
            var list = GlobalRoamingDAL.GetGlobalRoamingDataList(zh);
            // The list is expected in Value order, "44" before "86", so index 1 is China.
            Assert.Equal(new[] { "44", "86" }, list.ConvertAll(x => x.Value).ToArray());
            Assert.Equal("中国", list[1].Country);
            Assert.Equal("中国", GlobalRoamingDAL.GetCountryNameByCountry("CN", zh).Country);
            Assert.Equal("China", GlobalRoamingDAL.GetGlobalRoamingDataList(en)[1].Country);
            Assert.Equal("China", GlobalRoamingDAL.GetCountryNameByCountry("CN", en).Country);
        }

        [Fact]
        public void TransactionsCommitOrRollBack()
        {
            var conn = NewDatabase();
            var other = new SQLiteConnection(conn.ConnectionString);
            other.Open();
            using (var tran = SqliteHelper.GetTransaction(conn))
            {
                // A command carries the transaction, which belongs to another connection than other's.
                Assert.ThrowsAny<Exception>(() => SqliteHelper.Execute(other, tran, "select count(*) from GlobalRoaming"));
                SqliteHelper.Execute(conn, tran, "delete from GlobalRoaming where ShortCode = @c", SqliteHelper.CreateInParameter("@c", DbType.String, "GB"));
                Assert.Single(SqliteHelper.ExecuteDataTable(conn, tran, "select * from GlobalRoaming").Rows);
                tran.Rollback();
            }
            // After the rollback both rows are back. SQLite returns count(*) as a long, hence 2L.
            Assert.Equal(2L, SqliteHelper.ExecuteScalar(conn, "select count(*) from GlobalRoaming"));

            using (var tran = SqliteHelper.GetTransaction(conn))
            {
                SqliteHelper.Execute(conn, tran, "delete from GlobalRoaming where ShortCode = 'GB'");
                tran.Commit();
            }
            // ExcuteNonQuery returns the number of affected rows, and only one row is left after
            // the committed delete.
            Assert.Equal(1, SqliteHelper.ExcuteNonQuery(conn, "update GlobalRoaming set Value = @v", SqliteHelper.CreateInParameter("@v", DbType.String, "0086")));
            Assert.Equal("0086", SqliteHelper.ExecuteDataTable(conn, "select Value from GlobalRoaming").Rows[0][0]);
        }
    }
}
