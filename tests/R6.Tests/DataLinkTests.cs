using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using R_6;
using Xunit;

namespace R6.Tests
{
    /// <summary>
    /// The data link jobs against a real database, run once for each link kind below. Each kind
    /// holds a table goods(name, price) with the prices 2, 4 and 9.
    /// </summary>
    public abstract class DataLinkTests
    {
        protected abstract LinkType Kind { get; }
        protected abstract string User { get; }
        protected abstract string Password { get; }
        protected abstract string Address { get; }
        protected abstract string DataName { get; }
        /// <summary>
        /// Settings that must not link: a wrong password, or a file in a folder that does not exist.
        /// </summary>
        protected abstract string[] WrongSettings { get; }

        [Fact]
        public void LinkListsTablesAndFieldsAndChecksSql()
        {
            Ui.NewReport();
            Assert.True(DataBase.Initialize_DataLink(Kind, User, Password, Address, DataName));
            // These fill Ui.Page.Data_TableNames and Ui.Page.Data_Fields, which the asserts read.
            DataBase.Get_TableName(Kind);
            DataBase.Get_Field(Kind, "goods");

            Assert.Contains("goods", Ui.Page.Data_TableNames.Select(t => t.tableName));
            // The fields come in the table's column order.
            Assert.Equal(new[] { "name", "price" }, Ui.Page.Data_Fields.Select(f => f.Field_Name));
            // A table that is not there leaves the link closed, so the tables list again.
            Record.Exception(() => DataBase.Get_Field(Kind, "no_such_table"));
            DataBase.Get_TableName(Kind);
            Assert.Contains("goods", Ui.Page.Data_TableNames.Select(t => t.tableName));
            // Check_Sql is true only for a statement that runs on the link.
            Assert.True(DataBase.Check_Sql(Kind, "goods", "SELECT * FROM goods"));
            Assert.False(DataBase.Check_Sql(Kind, "goods", "SELECT * FROM no_such_table"));
            // WrongSettings gives, in order, the user, password, address and data name.
            Assert.False(DataBase.Initialize_DataLink(Kind, WrongSettings[0], WrongSettings[1], WrongSettings[2], WrongSettings[3]));
        }

        [Fact]
        public void PreviewDataFillsThePageRowsAndCalculatesStatistics()
        {
            Ui.NewReport();
            Definition.Page_Face page = Ui.Page;
            page.Link_Set.Link_Type = Kind;
            page.Link_Set.Link_UserName = User;
            page.Link_Set.Link_Pasword = Password;
            page.Link_Set.Link_ConnectionIP = Address;
            page.Link_Set.Link_DataName = DataName;
            page.Link_Set.Link_Sql = "SELECT * FROM goods";
            page.TabName = "goods";

            // The statistics are read while the preview link is open, and the link is closed only
            // after them.
            DataBase.Run_PreviewConfiguration(page);
            DataBase.Set_ElementDataTable(page);
            string[] results = new[] { "SUM", "NUMBER", "AVERAGE", "MAX", "MIN" }
                .Select(cmd => DataBase.Field_Calculate(page.Link_Set.Link_Sql, cmd, "price", Kind)).ToArray();
            DataBase.ClosePreviewDataLink(page);

            Assert.Equal(3, page.dt.Rows.Count);
            Assert.Equal("b", page.dt.Rows[1]["name"]);
            // With prices 2, 4 and 9: SUM 15, NUMBER 3, AVERAGE 5, MAX 9, MIN 2. They are parsed
            // as decimals, so "5" and "5.00" compare equal.
            Assert.Equal(new decimal[] { 15, 3, 5, 9, 2 }, results.Select(decimal.Parse));

            // A stored statement that does not run falls back to the whole table.
            page.Link_Set.Link_Sql = "SELECT * FROM";
            // Clearing dt makes the row count prove the rows were filled again.
            page.dt = null;
            DataBase.Run_PreviewConfiguration(page);
            DataBase.Set_ElementDataTable(page);
            DataBase.ClosePreviewDataLink(page);
            Assert.Equal(3, page.dt.Rows.Count);
        }

        [Fact]
        public void DesignerLinksAPageThatSavesAndReopensWithItsData()
        {
            Ui.NewReport();
            string[] inputs = { User, Password, Address, DataName };
            // The action runs on the next dialog shown. It picks the link kind, fills the enabled
            // boxes Input_0 to Input_3 in the order user, password, address, data name, and
            // applies.
            Ui.OnNextDialog(form =>
            {
                Ui.Click(Ui.Find(form, c => c.Text == (Kind == LinkType.MySQL ? "MySQL" : "SQLite")));
                for (int i = 0; i < 4; i++)
                    if (Ui.Find(form, c => c.Name == "Input_" + i).Enabled) Ui.Find(form, c => c.Name == "Input_" + i).Text = inputs[i];
                Ui.Click(Ui.Find(form, c => c.Text == "[      应用设置 ]"));
            });
            // Show(0) returns once the dialog handler above has applied the settings.
            new R6_DataLink().Show(0);
            Assert.Equal(Kind, Ui.Page.Link_Set.Link_Type);
            ToolStripItem table = R6_InitializeAuxMenu.DataTab_Menu.Items.Cast<ToolStripItem>().First(i => i.Text == "goods");

            // Choosing the table from the menu the link filled writes its SELECT into the page's
            // SQL box; PAGE_SAVE then stores the table name and fields.
            table.PerformClick();
            Assert.Equal("SELECT * FROM goods", R6_PageListManage.data_Sql.Value);
            Ui.Click(R6_PageListManage.attrinfo.Controls["PAGE_SAVE"]);
            Assert.Equal("goods", Ui.Page.TabName);
            Assert.Equal(new[] { "name", "price" }, Ui.Page.Data_Fields.Select(f => f.Field_Name));

            Ui.PlaceElement(ControlType.Control_Field, 10, 200);
            // The calculate element is placed second, so it is PageElements[1].
            Ui.PlaceElement(ControlType.Coltrol_Calculate, 200, 200);
            // Picks the maximum statistic, opens the field menu with the first ◥ button (Tag 0),
            // chooses price and confirms.
            Ui.OnNextDialog(form =>
            {
                Ui.Click(Ui.Find(form, c => c.Text == "最大值"));
                Ui.Raise(Ui.Find(form, c => c.Text == "◥" && (int)c.Tag == 0), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                R6_InitializeAuxMenu.DataField_Menu.Items.Cast<ToolStripItem>().First(i => i.Text.StartsWith("price")).PerformClick();
                R6_InitializeAuxMenu.DataField_Menu.Close();
                Ui.Click(Ui.Find(form, c => c.Text == "[      确定 ]"));
            });
            // The ◥ button with Tag 4 in the calculate element's property box opens the dialog
            // handled above.
            Control content = Ui.Find(R6_ControlValueBox.Controls_Set[7], c => c.Text == "◥" && (int)c.Tag == 4);
            Ui.Raise(content, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Equal(3, Ui.Page.PageElements[1].Field_Constraint);
            Assert.Equal("price", Ui.Page.PageElements[1].Field_Statistical);
            Assert.Equal("[MAX\"price\"]", R6_ControlValueBox.Controls_Set[7].Controls["fontInput_3"].Text);
            // A GUID in the name keeps runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Definition.Get_Guid() + ".rpt");
            R6_Serializer.Save_Serializer(file);
            // The saved password must not appear as plain text, yet the reload below gives it back
            // unchanged.
            Assert.DoesNotContain("<Link_Pasword>" + Password + "<", File.ReadAllText(file));

            Ui.NewReport();
            Assert.True(R6_Serializer.Load_Serializer(file));
            Assert.Equal(Password, Ui.Page.Link_Set.Link_Pasword);
            Assert.Equal(2, Ui.Page.PageElements.Count);
            Assert.Contains("goods", R6_InitializeAuxMenu.DataTab_Menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Contains("price", Ui.Page.Data_Fields.Select(f => f.Field_Name));
        }
    }

    [Collection("Designer")]
    public class MySqlLinkTests : DataLinkTests
    {
        protected override LinkType Kind => LinkType.MySQL;
        protected override string User => "r6";
        protected override string Password => "r6pass";
        protected override string Address => "127.0.0.1";
        protected override string DataName => "r6test";
        protected override string[] WrongSettings => new[] { "r6", "wrong", "127.0.0.1", "r6test" };

        /// <summary>
        /// DROP TABLE IF EXISTS lets every test and every rerun against the same database start
        /// from the same three rows.
        /// </summary>
        public MySqlLinkTests()
        {
            using (MySqlConnection conn = new MySqlConnection("server=127.0.0.1; user=r6; password=r6pass; database=r6test"))
            {
                conn.Open();
                new MySqlCommand("DROP TABLE IF EXISTS goods; CREATE TABLE goods (name VARCHAR(20), price INT); INSERT INTO goods VALUES ('a', 2), ('b', 4), ('c', 9)", conn).ExecuteNonQuery();
            }
        }

        [Fact]
        public void PreviewLoaderDecryptsTheSavedPasswordSoThePageLinks()
        {
            Ui.NewReport();
            Ui.Page.Link_Set.Link_Type = Kind;
            Ui.Page.Link_Set.Link_UserName = User;
            Ui.Page.Link_Set.Link_Pasword = Password;
            Ui.Page.Link_Set.Link_ConnectionIP = Address;
            Ui.Page.Link_Set.Link_DataName = DataName;
            R6_Serializer.Save_Serializer(Path.Combine(Path.GetTempPath(), Definition.Get_Guid() + ".rpt"));
            // Clearing first lets Single see only the pages SerializerToPages loads from the
            // report saved above.
            Definition.Preview_Pages.Clear();
            Preview_LoadReport.SerializerToPages();

            Definition.Page_Face page = Definition.Preview_Pages.Single();
            Assert.Equal(Password, page.Link_Set.Link_Pasword);
            DataBase.Run_PreviewConfiguration(page);
            DataBase.ClosePreviewDataLink(page);
        }
    }

    [Collection("Designer")]
    public class SqliteLinkTests : DataLinkTests
    {
        /// <summary>
        /// Each instance, and so each test, gets its own database file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "r6_goods_" + Definition.Get_Guid() + ".db");
        protected override LinkType Kind => LinkType.SQLite;
        /// <summary>
        /// A SQLite link uses only the file path, so the user and address stay null.
        /// </summary>
        protected override string User => null;
        // An encrypted SQLite file needs the provider's paid encryption extension, which is not here.
        protected override string Password => "";
        protected override string Address => null;
        protected override string DataName => file;
        /// <summary>
        /// A file in a folder that does not exist cannot be created, so this link cannot open.
        /// </summary>
        protected override string[] WrongSettings => new[] { null, null, null, Path.Combine(Path.GetTempPath(), "r6_no_such_folder", "x.db") };

        public SqliteLinkTests()
        {
            // Opening the connection creates the file if it is missing.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE goods (name TEXT, price INTEGER); INSERT INTO goods VALUES ('a', 2), ('b', 4), ('c', 9)", conn).ExecuteNonQuery();
            }
        }
    }
}
