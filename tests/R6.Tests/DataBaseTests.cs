using System.Data.SQLite;
using System.IO;
using R_6;
using Xunit;

namespace R6.Tests
{
    [Collection("Designer")]
    public class DataBaseTests
    {
        [Fact]
        public void SqliteLinkListsTablesAndFieldsOfTheCurrentPage()
        {
            string file = Path.Combine(Path.GetTempPath(), "r6_tables_" + Definition.Get_Guid() + ".db");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE goods (name TEXT, price REAL); CREATE TABLE staff (id INTEGER)", conn).ExecuteNonQuery();
            }
            Ui.NewReport();

            Assert.True(DataBase.Initialize_DataLink(LinkType.SQLite, null, null, null, file));
            DataBase.Get_TableName(LinkType.SQLite);
            DataBase.Get_Field(LinkType.SQLite, "goods");

            Assert.Equal(new[] { "goods", "staff" }, Ui.Page.Data_TableNames.ConvertAll(t => t.tableName));
            Assert.Equal(new[] { "name", "price" }, Ui.Page.Data_Fields.ConvertAll(f => f.Field_Name));
            Assert.Equal(new[] { "TEXT", "REAL" }, Ui.Page.Data_Fields.ConvertAll(f => f.Field_Type));
            Assert.False(DataBase.Initialize_DataLink(LinkType.SQLite, null, null, null, Path.Combine(Path.GetTempPath(), "r6_no_such_folder", "x.db")));
        }
    }
}
