/*
 * Manages one shared database link at a time, for SQL Server, Access (through OLE DB), SQLite or
 * MySQL, using the LinkType value to pick the provider in each method. Initialize_DataLink, or
 * Run_Configuration for the current page, builds a connection into the matching static field and
 * test-opens it, recording success in Plink. The schema readers and Check_Sql then reopen that
 * stored connection, put their results into Pages[Pcurrent] or a throwaway DataSet, and close it
 * again. The preview path works differently: Run_PreviewConfiguration leaves its connection open
 * so that Set_ElementDataTable and Field_Calculate can query it, and ClosePreviewDataLink ends
 * that session.
 */
using MySql.Data.MySqlClient;
using R_6;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Windows.Forms;
using static R_6.Definition;

public class DataBase
{

    /// <summary>
    /// 初始化数据库连接
    /// </summary>
    /// <param name="_type">数据库类型</param>
    /// <param name="_userName">数据库登录名</param>
    /// <param name="_passWord">数据库密码</param>
    /// <param name="_connectionIP">数据库连接IP</param>
    /// <param name="_dataName">数据库名</param>
    /// <returns></returns>
    public static bool Initialize_DataLink(LinkType _type, string _userName, string _passWord, string _connectionIP, string _dataName, string _port = "3306")
    {
        // Plink is cleared first, so a failed attempt leaves it at None; it is set to _type only
        // after Open has succeeded.
        Plink = LinkType.None;
        // LinkType.None, or any value without a case here, builds nothing and still returns true,
        // with Plink left at None.
        switch (_type)
        {
            case LinkType.SqlServer:
                try
                {
                    // The connection stays in the static field after this test closes it;
                    // Get_TableName, Get_Field and Check_Sql reuse and reopen this same object.
                    SQLSERVER_Conn = new SqlConnection("user id=" + _userName + ";data source=" + _connectionIP + ";persist security info=False;initial catalog=" + _dataName + ";password=" + _passWord + ";");
                    SQLSERVER_Conn.Open();
                    Plink = _type;
                    SQLSERVER_Conn.Close();
                }
                catch
                {
                    return false;
                }
                break;
            case LinkType.ACCESS:
                try
                {
                    // For Access, _dataName is the database file path, and _userName and
                    // _connectionIP are not used.
                    ACCESS_Conn = new OleDbConnection("Provider = Microsoft.ACE.OLEDB.12.0;Data Source=" + _dataName + ";Persist Security Info=True;Jet OLEDB:Database Password=" + _passWord + ";");
                    ACCESS_Conn.Open();
                    Plink = _type;
                    ACCESS_Conn.Close();
                }
                catch
                {
                    return false;
                }
                break;

            case LinkType.SQLite:
                {
                    try
                    {
                        // The Password key is left out of the string when _passWord is null or
                        // empty. _dataName is the file path.
                        SQLITE_Conn = new SQLiteConnection("Data Source=" + _dataName + ";Version=3;" + (string.IsNullOrEmpty(_passWord) ? "" : "Password=" + _passWord));
                        SQLITE_Conn.Open();
                        Plink = _type;
                        SQLITE_Conn.Close();
                    }
                    catch
                    {
                        return false;
                    }
                    break;
                }
            case LinkType.MySQL:
                {
                    try
                    {
                        // _port defaults to "3306" and is used only by this MySQL branch.
                        MySQL_Conn = new MySqlConnection("server=" + _connectionIP + "; port=" + _port + "; user=" + _userName + "; password=" + _passWord + "; database=" + _dataName + "; ");
                        MySQL_Conn.Open();
                        Plink = _type;
                        MySQL_Conn.Close();
                    }
                    catch
                    {
                        return false;
                    }

                    break;
                }
        }
        return true;
    }
    /// <summary>
    /// Any exception is swallowed, including the one raised when the field for that type was never
    /// assigned.
    /// </summary>
    public static void Close_DataLink(LinkType _type)
    {
        try
        {
            switch (_type)
            {
                case LinkType.SqlServer:
                    SQLSERVER_Conn.Close();
                    break;
                case LinkType.ACCESS:
                    ACCESS_Conn.Close();
                    break;
                case LinkType.SQLite:
                    SQLITE_Conn.Close();
                    break;
                case LinkType.MySQL:
                    MySQL_Conn.Close();
                    break;
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Replaces the current page's table-name list with the tables of the linked database. The list
    /// is cleared first, so on any failure it stays empty or holds only the rows added before the
    /// error.
    /// </summary>
    public static void Get_TableName(LinkType _type)
    {
        Pages[Pcurrent].Data_TableNames.Clear();
        switch (_type)
        {
            case LinkType.SqlServer:
                try
                {
                    SQLSERVER_Conn.Open();
                    // In the schema table returned here, column 2 holds the table name; that
                    // column is read in every branch.
                    DataTable schema = SQLSERVER_Conn.GetSchema("Tables", null);
                    for (int i = 0; i < schema.Rows.Count; i++)
                    {
                        // No type filter is applied for SQL Server, so every row of the "Tables"
                        // collection is added.
                        Pages[Pcurrent].Data_TableNames.Add(new Data_TableName(schema.Rows[i][2].ToString()));
                    }
                    SQLSERVER_Conn.Close();
                }
                catch
                {
                }
                break;
            case LinkType.ACCESS:
                try
                {
                    ACCESS_Conn.Open();
                    DataTable schema = ACCESS_Conn.GetSchema("Tables");
                    for (int i = 0; i < schema.Rows.Count; i++)
                    {
                        // Column 3 holds the table type, and only rows equal to "TABLE" are kept;
                        // other kinds are dropped. The comparison is case-sensitive, unlike the
                        // lowercase "table" used for SQLite.
                        if (schema.Rows[i][3].ToString() == "TABLE")
                        {
                            Pages[Pcurrent].Data_TableNames.Add(new Data_TableName(schema.Rows[i][2].ToString()));
                        }
                    }
                    // An exception after Open skips this Close call, and the empty catch hides the
                    // exception.
                    ACCESS_Conn.Close();
                }
                catch
                {

                }
                break;
            case LinkType.SQLite:
                try
                {
                    SQLITE_Conn.Open();
                    DataTable schema = SQLITE_Conn.GetSchema("TABLES");
                    for (int i = 0; i < schema.Rows.Count; i++)
                    {
                        if (schema.Rows[i][3].ToString() == "table")
                        {
                            Pages[Pcurrent].Data_TableNames.Add(new Data_TableName(schema.Rows[i][2].ToString()));
                        }
                    }
                    SQLITE_Conn.Close();
                }
                catch
                {
                }
                break;
            case LinkType.MySQL:
                try
                {
                    MySQL_Conn.Open();
                    DataTable schema = MySQL_Conn.GetSchema("Tables", null);
                    for (int i = 0; i < schema.Rows.Count; i++)
                    {
                        // Like SQL Server, every row of the MySQL "Tables" collection is added
                        // without filtering.
                        Pages[Pcurrent].Data_TableNames.Add(new Data_TableName(schema.Rows[i][2].ToString()));
                    }
                    MySQL_Conn.Close();
                }
                catch
                {

                }
                break;
        }
    }
    /// <summary>
    /// Fills the current page's field list with name and type pairs for one table. Unlike the other
    /// methods, this one catches nothing, so a bad table name or a closed link throws to the
    /// caller; the link is closed again either way.
    /// </summary>
    public static void Get_Field(LinkType _type, string _table)
    {
        Pages[Pcurrent].Data_Fields.Clear();
        if (_type == LinkType.None) return;
        // A null table name is treated as empty, so the quoting below never dereferences null.
        string table = _table ?? "";
        // Closing brackets are doubled so the name stays one identifier; for example, a]b becomes
        // [a]]b]. TOP 1 is enough because only the column metadata is read, never the rows.
        string sql = "SELECT TOP 1 * FROM [" + table.Replace("]", "]]") + "]";
        if (_type == LinkType.SQLite) sql = "Pragma Table_Info(\"" + table.Replace("\"", "\"\"") + "\")";

        // Backticks are doubled for MySQL, so a`b becomes `a``b`. This query has no row limit;
        // only the reader's column metadata is used.
        if (_type == LinkType.MySQL) sql = "SELECT * FROM `" + table.Replace("`", "``") + "`";
        try
        {
            switch (_type)
            {
                case LinkType.SqlServer:
                    SQLSERVER_Conn.Open();
                    SqlCommand sqlcmd = new SqlCommand(sql, SQLSERVER_Conn);
                    SqlDataReader dr = sqlcmd.ExecuteReader();

                    // FieldCount and GetDataTypeName come from the result's schema, so this works
                    // without calling Read, even for an empty table.
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        Pages[Pcurrent].Data_Fields.Add(new Data_Field(dr.GetName(i), dr.GetDataTypeName(i)));
                    }
                    SQLSERVER_Conn.Close();
                    break;
                case LinkType.ACCESS:
                    ACCESS_Conn.Open();
                    OleDbCommand oleDbCommand = new OleDbCommand(sql, ACCESS_Conn);
                    OleDbDataReader dr0 = oleDbCommand.ExecuteReader();

                    for (int i = 0; i < dr0.FieldCount; i++)
                    {
                        Pages[Pcurrent].Data_Fields.Add(new Data_Field(dr0.GetName(i), dr0.GetDataTypeName(i)));
                    }
                    ACCESS_Conn.Close();
                    break;
                case LinkType.SQLite:
                    SQLITE_Conn.Open();
                    SQLiteCommand sqliteCommand = new SQLiteCommand(sql, SQLITE_Conn);
                    using (SQLiteDataReader sqliteReader = sqliteCommand.ExecuteReader())
                    {
                        while (sqliteReader.Read()) // 使用while循环不断读取
                        {
                            Pages[Pcurrent].Data_Fields.Add(new Data_Field(sqliteReader["Name"].ToString(), sqliteReader["Type"].ToString()));
                        }
                    }
                    SQLITE_Conn.Close();
                    break;
                case LinkType.MySQL:
                    MySQL_Conn.Open();
                    MySqlCommand mysqlCommand = new MySqlCommand(sql, MySQL_Conn);
                    MySqlDataReader reader = mysqlCommand.ExecuteReader();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        Pages[Pcurrent].Data_Fields.Add(new Data_Field(reader.GetName(i), reader.GetDataTypeName(i)));
                    }
                    MySQL_Conn.Close();
                    break;
            }
        }
        finally
        {
            // Runs whether or not an exception occurred, so the link is closed even when the query
            // throws.
            Close_DataLink(_type);
        }
    }

    //检查Sql命令执行情况
    public static bool Check_Sql(LinkType _type, string _table, string _sql)
    {
        if (string.IsNullOrEmpty(_sql))
        {
            return false;
        }
        else
        {
            switch (_type)
            {
                case LinkType.SqlServer:
                    try
                    {
                        // The adapter is kept in the shared Sql_Cont field; Fill opens the
                        // connection itself if it is closed.
                        Sql_Cont = new SqlDataAdapter(_sql, SQLSERVER_Conn);
                        DataSet ds = new DataSet();
                        Sql_Cont.Fill(ds, _table);
                        SQLSERVER_Conn.Close();
                    }
                    catch
                    {
                        return false;
                    }
                    break;
                case LinkType.ACCESS:
                    try
                    {
                        Access_Cont = new OleDbDataAdapter(_sql, ACCESS_Conn);
                        DataSet ds = new DataSet();
                        Access_Cont.Fill(ds, _table);
                        ACCESS_Conn.Close();
                    }
                    catch
                    {
                        return false;
                    }
                    break;
                case LinkType.SQLite:
                    try
                    {
                        SQLite_Cont = new SQLiteDataAdapter(_sql, SQLITE_Conn);
                        DataSet ds = new DataSet();
                        SQLite_Cont.Fill(ds, _table);
                        SQLITE_Conn.Close();
                    }
                    catch
                    {
                        return false;
                    }
                    break;
                case LinkType.MySQL:
                    try
                    {
                        MySQL_Cont = new MySqlDataAdapter(_sql, MySQL_Conn);
                        DataSet ds = new DataSet();
                        MySQL_Cont.Fill(ds, _table);
                        MySQL_Conn.Close();
                    }
                    catch
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
    }

    //运行组态选项
    public static bool Run_Configuration()
    {
        // Tests the saved link settings of the current page; on success Plink holds their link
        // type and the stored connection is closed again.
        return Initialize_DataLink(Pages[Pcurrent].Link_Set.Link_Type, Pages[Pcurrent].Link_Set.Link_UserName, Pages[Pcurrent].Link_Set.Link_Pasword, Pages[Pcurrent].Link_Set.Link_ConnectionIP, Pages[Pcurrent].Link_Set.Link_DataName, Pages[Pcurrent].Link_Set.MySQL_Port);
    }
    //预览组态选项
    public static void Run_PreviewConfiguration(Page_Face element)
    {
        if (element.Link_Set.Link_Type == LinkType.SqlServer)
        {
            SQLSERVER_Conn = new SqlConnection("user id=" + element.Link_Set.Link_UserName + ";data source=" + element.Link_Set.Link_ConnectionIP + ";persist security info=False;initial catalog=" + element.Link_Set.Link_DataName + ";password=" + element.Link_Set.Link_Pasword + ";");
            SQLSERVER_Conn.Open();
        }
        if (element.Link_Set.Link_Type == LinkType.ACCESS)
        {
            ACCESS_Conn = new OleDbConnection("Provider = Microsoft.ACE.OLEDB.12.0;Data Source=" + element.Link_Set.Link_DataName + ";Persist Security Info=True;Jet OLEDB:Database Password=" + element.Link_Set.Link_Pasword + ";");
            ACCESS_Conn.Open();
        }
        if (element.Link_Set.Link_Type == LinkType.SQLite)
        {
            // Unlike Initialize_DataLink, this SQLite string ends the Password pair with a
            // semicolon.
            SQLITE_Conn = new SQLiteConnection("Data Source=" + element.Link_Set.Link_DataName + ";Version=3;" + (string.IsNullOrEmpty(element.Link_Set.Link_Pasword) ? "" : "Password=" + element.Link_Set.Link_Pasword + ";"));
            SQLITE_Conn.Open();
        }
        if (element.Link_Set.Link_Type == LinkType.MySQL)
        {
            MySQL_Conn = new MySqlConnection("server=" + element.Link_Set.Link_ConnectionIP + "; port=" + element.Link_Set.MySQL_Port + "; user=" + element.Link_Set.Link_UserName + "; password=" + element.Link_Set.Link_Pasword + "; database=" + element.Link_Set.Link_DataName + "; ");
            MySQL_Conn.Open();
        }
    }
    /// <summary>
    /// Ends the session started by Run_PreviewConfiguration for the same element; every exception
    /// is swallowed.
    /// </summary>
    public static void ClosePreviewDataLink(Page_Face element)
    {
        try
        {
            switch (element.Link_Set.Link_Type)
            {
                case LinkType.SqlServer:
                    SQLSERVER_Conn.Close();
                    break;
                case LinkType.ACCESS:
                    ACCESS_Conn.Close();
                    break;
                case LinkType.SQLite:
                    SQLITE_Conn.Close();
                    break;
                case LinkType.MySQL:
                    MySQL_Conn.Close();
                    break;
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// 读取预览数据并填充到控件DataTable
    /// </summary>
    /// <param name="element"></param>
    public static void Set_ElementDataTable(Page_Face element)
    {
        if (element.Link_Set.Link_Type == LinkType.SqlServer)
        {
            DataSet ds = new DataSet();
            try
            {
                Sql_Cont = new SqlDataAdapter(element.Link_Set.Link_Sql, SQLSERVER_Conn);
                Sql_Cont.Fill(ds, element.TabName);
            }
            catch
            {
                // A stored statement that does not run falls back to the whole table.
                ds = new DataSet();
                Sql_Cont = new SqlDataAdapter("SELECT * FROM " + element.TabName, SQLSERVER_Conn);
                Sql_Cont.Fill(ds, element.TabName);
            }
            element.dt = ds.Tables[element.TabName];
        }
        if (element.Link_Set.Link_Type == LinkType.ACCESS)
        {
            DataSet ds = new DataSet();
            try
            {
                Access_Cont = new OleDbDataAdapter(element.Link_Set.Link_Sql, ACCESS_Conn);
                Access_Cont.Fill(ds, element.TabName);
            }
            catch
            {
                // The DataSet is replaced before the retry so that no table left from the failed
                // fill remains. If this fallback query also fails, the exception reaches the
                // caller.
                ds = new DataSet();
                Access_Cont = new OleDbDataAdapter("SELECT * FROM " + element.TabName, ACCESS_Conn);
                Access_Cont.Fill(ds, element.TabName);
            }
            element.dt = ds.Tables[element.TabName];
        }

        if (element.Link_Set.Link_Type == LinkType.SQLite)
        {
            DataSet ds = new DataSet();
            try
            {
                SQLite_Cont = new SQLiteDataAdapter(element.Link_Set.Link_Sql, SQLITE_Conn);
                SQLite_Cont.Fill(ds, element.TabName);
            }
            catch
            {
                ds = new DataSet();
                // The table name is not quoted here, unlike in Get_Field, so the name must already
                // be valid SQL as written.
                SQLite_Cont = new SQLiteDataAdapter("SELECT * FROM " + element.TabName, SQLITE_Conn);
                SQLite_Cont.Fill(ds, element.TabName);
            }
            element.dt = ds.Tables[element.TabName];
        }
        if (element.Link_Set.Link_Type == LinkType.MySQL)
        {
            DataSet ds = new DataSet();
            try
            {
                MySQL_Cont = new MySqlDataAdapter(element.Link_Set.Link_Sql, MySQL_Conn);
                MySQL_Cont.Fill(ds, element.TabName);
            }
            catch
            {
                ds = new DataSet();
                MySQL_Cont = new MySqlDataAdapter("SELECT * FROM " + element.TabName, MySQL_Conn);
                MySQL_Cont.Fill(ds, element.TabName);
            }
            element.dt = ds.Tables[element.TabName];
        }
    }

    //计算字段
    public static string Field_Calculate(string sql, string _cmd, string _field, LinkType datalink)
    {
        string str = "";
        // An unknown _cmd leaves sql as it is, so ExecuteScalar returns the first column of the
        // first row.
        switch (_cmd)
        {
            case "SUM":
                sql = sql.Replace("*", "SUM(" + _field + ")");
                break;
            case "NUMBER":
                // NUMBER counts rows and ignores _field.
                sql = sql.Replace("*", "COUNT(*)");
                break;
            case "AVERAGE":
                sql = sql.Replace("*", "AVG(" + _field + ")");
                break;
            case "MAX":
                sql = sql.Replace("*", "MAX(" + _field + ")");
                break;
            case "MIN":
                sql = sql.Replace("*", "MIN(" + _field + ")");
                break;
        }
        if (datalink == LinkType.SqlServer)
        {
            try
            {
                SqlCom = new SqlCommand(sql, SQLSERVER_Conn);
                Object obj = SqlCom.ExecuteScalar();//得到的数据
                // If no row comes back, ExecuteScalar returns null and ToString throws, giving the
                // error text below. A database NULL result, such as SUM over no rows, turns into
                // an empty string instead.
                str = obj.ToString();
            }
            catch
            {
                // The same path catches a connection that is not open, so this text does not
                // always mean a type mismatch.
                str = "类型错误！";
            }
        }
        if (datalink == LinkType.ACCESS)
        {
            try
            {
                AccessCom = new OleDbCommand(sql, ACCESS_Conn);
                Object obj = AccessCom.ExecuteScalar();//得到的数据
                str = obj.ToString();
            }
            catch
            {
                str = "Access 类型错误！";
            }
        }
        if (datalink == LinkType.SQLite)
        {
            try
            {
                SQLiteCom = new SQLiteCommand(sql, SQLITE_Conn);
                Object obj = SQLiteCom.ExecuteScalar();//得到的数据
                str = obj.ToString();
            }
            catch
            {
                str = "SQLite 类型错误！";
            }
        }
        if (datalink == LinkType.MySQL)
        {
            try
            {
                MySqlCom = new MySqlCommand(sql, MySQL_Conn);
                Object obj = MySqlCom.ExecuteScalar();//得到的数据
                str = obj.ToString();
            }
            catch
            {
                str = "MySQL 类型错误！";
            }
        }
        // Stays an empty string when datalink is None.
        return str;
    }

    /// <summary>
    /// Each provider has one shared connection, and the next Initialize_DataLink or
    /// Run_PreviewConfiguration call overwrites it. All methods of the class read and write these
    /// fields, so only one link per provider exists at a time.
    /// </summary>
    public static SqlConnection SQLSERVER_Conn;
    public static OleDbConnection ACCESS_Conn;
    public static SQLiteConnection SQLITE_Conn;
    public static MySqlConnection MySQL_Conn;

    /// <summary>
    /// Each field holds the last adapter created by Check_Sql or Set_ElementDataTable; nothing else
    /// in this class reads them back.
    /// </summary>
    public static SqlDataAdapter Sql_Cont;
    public static OleDbDataAdapter Access_Cont;
    public static SQLiteDataAdapter SQLite_Cont;
    public static MySqlDataAdapter MySQL_Cont;

    /// <summary>
    /// Each field holds the last command built by Field_Calculate; nothing else in this class reads
    /// them back.
    /// </summary>
    public static SqlCommand SqlCom;
    public static OleDbCommand AccessCom;
    public static SQLiteCommand SQLiteCom;
    public static MySqlCommand MySqlCom;

}
