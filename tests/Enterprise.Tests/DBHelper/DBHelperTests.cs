/*
 * Tests the DBHelper wrappers. The SQLite helper is tested against a new database file per test,
 * and the SQL Server helper only through the connection string it builds in connstr.
 * SqliteHelperTests uses the shared DBHelperInstance, so each test clears it in the constructor
 * before asking for a SQLite helper. It clears it again in Dispose, along with the SQLite
 * connection pools.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DBHelper;
using Xunit;

namespace Enterprise.Tests.DBHelperTests
{
    /// <summary>
    /// The collection attribute stops these tests from running in parallel with other classes of
    /// the same xUnit collection, which would share the DBHelperInstance state.
    /// </summary>
    [Collection("DBHelperInstance")]
    public class SqliteHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own Guid-named
        /// database file in the temp folder.
        /// </summary>
        readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        readonly global::DBHelper.DBHelper db;

        public SqliteHelperTests()
        {
            // Clearing first drops any helper left by a previous test, so the helper returned here
            // is made for this test's path.
            DBHelperInstance.ClearInstance();
            db = DBHelperInstance.GetInstanceDBHelper(DataType.SqlLite, path);
            db.CreateDataBase("test", path);
        }

        public void Dispose()
        {
            DBHelperInstance.ClearInstance();
            // Pooled SQLite connections can keep the database file open after the helper is gone.
            SQLiteConnection.ClearAllPools();
        }

        [Fact]
        public void Tables_are_created_filled_read_and_dropped()
        {
            // The trailing false on the Name column is expected to make it required: an insert
            // that gives only ID must fail with SQLiteException.
            Assert.True(db.CreateTable("tb_Item", new Parameter("ID integer"), new Parameter("Name nvarchar (50) false")));
            Assert.True(db.IsExists("tb_Item"));
            Assert.True(db.IsExists("tb_Item", "Name"));
            Assert.False(db.IsExists("tb_Item", "Price"));
            Assert.Contains("tb_Item", db.GetTables().Tables[0].AsEnumerable().Select(r => r["name"].ToString()));

            Assert.Equal(1, db.ExecuteNonQuery("insert into tb_Item values(@id,@name)",
                new SQLiteParameter("@id", 1), new SQLiteParameter("@name", "pipe")));
            Assert.Throws<SQLiteException>(() => db.ExecuteNonQuery("insert into tb_Item(ID) values(2)"));
            Assert.Equal("pipe", db.GetOnly("select Name from tb_Item where ID=@id", new SQLiteParameter("@id", 1)));
            DataTable read = db.DataReaderToDataTable(db.GetDataReader("select * from tb_Item"));
            // SQLite returns integer columns as Int64, so the ID reads back as 1L.
            Assert.Equal(new object[] { 1L, "pipe" }, read.Rows[0].ItemArray);

            db.DropTable("tb_Item");
            Assert.False(db.IsExists("tb_Item"));
        }

        [Fact]
        public void Bulk_copy_inserts_every_row_or_none()
        {
            db.CreateTable("tb_Item", new Parameter("ID integer"), new Parameter("Name text"));
            var rows = new DataTable();
            rows.Columns.Add("ID", typeof(int));
            rows.Columns.Add("Name");
            rows.Rows.Add(1, "a");
            rows.Rows.Add(2, "b");
            // Two rows copied into the empty table give a count of 2, which SQLite reports as a
            // long.
            db.DBBulkCopy(rows, null, "tb_Item", null);
            Assert.Equal(2L, db.GetOnly("select count(*) from tb_Item"));

            db.ExecuteNonQuery("create unique index ix on tb_Item(ID)");
            rows.Rows.Add(3, "c");
            // After the unique index, copying rows 1, 2 and 3 again clashes on IDs 1 and 2. The
            // count staying at 2 shows that row 3 was not inserted either.
            Assert.ThrowsAny<Exception>(() => db.DBBulkCopy(rows, null, "tb_Item", null));
            Assert.Equal(2L, db.GetOnly("select count(*) from tb_Item"));
        }

        [Fact]
        public void A_transaction_commits_or_rolls_back()
        {
            db.CreateTable("tb_Item", new Parameter("ID integer"));
            // The command is made on the helper's own opened connection, so the transaction from
            // BeginTrancation can be attached to it.
            db.OpenConnection();
            var cmd = (SQLiteCommand)db.conn.CreateCommand();
            cmd.CommandText = "insert into tb_Item values(1)";
            cmd.Transaction = (SQLiteTransaction)db.BeginTrancation();
            cmd.ExecuteNonQuery();
            // RollBack returns true and the inserted row is gone, so the count is 0.
            Assert.True(db.RollBack(cmd.Transaction));
            Assert.Equal(0L, db.GetOnly("select count(*) from tb_Item"));
        }
    }

    public class SqlServerHelperTests
    {
        [Fact]
        public void Use_points_later_connections_at_another_database()
        {
            var sql = new SqlServerHelper();
            sql.Init("srv", "master", "sa", "x");
            // Use is expected to change only the database part of connstr, which the builder reads
            // back as InitialCatalog.
            sql.Use("Shop");
            Assert.Equal("Shop", new System.Data.SqlClient.SqlConnectionStringBuilder(sql.connstr).InitialCatalog);
        }

        [Fact]
        public void The_connection_string_is_built_from_server_database_and_login()
        {
            var sql = new SqlServerHelper();
            sql.Init("srv", "Shop", "sa", "x");
            // A user and a password give a SQL login string. With both empty, the string switches
            // to integrated security.
            Assert.Equal("server=srv;database=Shop;uid=sa;pwd=x", sql.connstr);
            sql.Init("srv", "Shop", "", "");
            Assert.Equal("Data Source=srv;database=Shop;Integrated security=true", sql.connstr);
        }
    }
}
