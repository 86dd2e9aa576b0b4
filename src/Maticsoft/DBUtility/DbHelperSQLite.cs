/*
 * Runs SQL against a SQLite file through System.Data.SQLite, using one shared and changeable
 * connection string. Each call builds its own connection and disposes it, except the ExecuteReader
 * overloads, whose connection closes only when the returned reader does. The string defaults
 * lazily to database.db beside the executable; the project methods rewrite it, and
 * WithProjectDatabase puts the previous value back afterwards. Calls with parameters go through
 * PrepareCommand, and most methods rethrow a SQLiteException as a plain Exception with a message
 * prefix, keeping the original as the inner exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Maticsoft.DBUtility
{
    /// <summary>
    /// SQLite 数据库辅助类
    /// 提供 SQLite 数据库操作的静态方法
    /// </summary>
    public static class DbHelperSQLite
    {
        /// <summary>
        /// 数据库连接字符串
        /// 默认使用程序所在目录下的 database.db 文件
        /// 可以通过 ConnectionString 属性在运行时修改此值
        /// </summary>
        private static string _connectionString;
        
        /// <summary>
        /// 数据库连接字符串属性
        /// 如果未设置，将自动使用程序所在目录下的 database.db 文件
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                // Null and empty are treated alike, so assigning "" makes the next read fall back
                // to the default file. The built value is cached in the field, so later reads
                // return it until it is set again.
                if (string.IsNullOrEmpty(_connectionString))
                {
                    // 默认使用程序所在目录下的 database.db 文件
                    string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database.db");
                    _connectionString = $"Data Source={dbPath};Version=3;";
                }
                return _connectionString;
            }
            set
            {
                _connectionString = value;
            }
        }
        
        /// <summary>
        /// 静态构造函数
        /// 确保数据库文件所在目录存在
        /// </summary>
        static DbHelperSQLite()
        {
            // The runtime runs this once, before the first use of any static member, the
            // ConnectionString setter included. The path checked here therefore comes from the
            // default string. Any failure is swallowed, so the problem only shows when a later
            // call opens a connection.
            try
            {
                // 获取数据库文件路径
                string dbPath = GetDatabasePath();
                if (!string.IsNullOrEmpty(dbPath))
                {
                    string directory = Path.GetDirectoryName(dbPath);
                    if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
            }
            catch
            {
                // 忽略初始化错误，让程序继续运行
            }
        }
        
        /// <summary>
        /// 从连接字符串中提取数据库文件路径
        /// </summary>
        /// <returns>数据库文件路径</returns>
        private static string GetDatabasePath()
        {
            // Reading the property rather than the field means an unset string resolves to the
            // default file first.
            string connStr = ConnectionString;
            if (string.IsNullOrEmpty(connStr))
                return null;
            
            // 解析连接字符串，提取 Data Source 的值
            string[] parts = connStr.Split(';');
            // Example: "Data Source=a/b.db;Version=3;" splits into "Data Source=a/b.db",
            // "Version=3" and "", and the first part yields "a/b.db". A value that itself contains
            // '=' splits into more than two pieces and gives null, as does a string with no Data
            // Source key.
            foreach (string part in parts)
            {
                if (part.Trim().StartsWith("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    string[] kv = part.Split('=');
                    if (kv.Length == 2)
                    {
                        return kv[1].Trim();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 将标识符（字段名、表名）加上引号，防止拼接到 SQL 中被注入
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            // Wraps the name in double quotes and doubles any quote inside it, so my"tab becomes
            // "my""tab" and is read as one identifier; null becomes an empty quoted name.
            return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
        
        #region 仿 DbHelperSQL 接口（SQLite 兼容）

        /// <summary>
        /// 获取指定表的最大 ID + 1
        /// </summary>
        /// <param name="fieldName">字段名（通常是主键字段）</param>
        /// <param name="tableName">表名</param>
        /// <returns>最大 ID + 1</returns>
        public static int GetMaxID(string fieldName, string tableName)
        {
            // MAX over an empty table is NULL, and NULL+1 stays NULL, which GetSingle turns into
            // null and this method turns into 1; a maximum of 41 gives 42. A result that is not
            // integer text, such as 4.5 from a REAL column, also falls back to 1.
            string strSql = $"SELECT MAX({QuoteIdentifier(fieldName)})+1 FROM {QuoteIdentifier(tableName)}";
            object obj = GetSingle(strSql);
            if (obj == null || obj == DBNull.Value)
            {
                return 1;
            }
            if (int.TryParse(obj.ToString(), out int result))
            {
                return result;
            }
            return 1;
        }

        /// <summary>
        /// 判断是否存在某查询的结果
        /// </summary>
        /// <param name="strSql">SQL 查询语句</param>
        /// <returns>是否存在</returns>
        public static bool Exists(string strSql)
        {
            // The first column of the first row is parsed as an int and must be above zero. A
            // COUNT of 3 gives true, while 0, NULL, no rows or non-numeric text all give false. A
            // call with only the SQL binds here rather than to the params overload.
            object obj = GetSingle(strSql);
            int cmdResult;
            if (obj == null || obj == DBNull.Value)
            {
                cmdResult = 0;
            }
            else
            {
                if (!int.TryParse(obj.ToString(), out cmdResult))
                {
                    cmdResult = 0;
                }
            }
            return cmdResult > 0;
        }

        /// <summary>
        /// 判断是否存在某查询的结果
        /// </summary>
        /// <param name="strSql">SQL 查询语句</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>是否存在</returns>
        public static bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            // Follows the same rule as the overload above, with the parameters bound through
            // PrepareCommand.
            object obj = GetSingle(strSql, cmdParms);
            int cmdResult;
            if (obj == null || obj == DBNull.Value)
            {
                cmdResult = 0;
            }
            else
            {
                if (!int.TryParse(obj.ToString(), out cmdResult))
                {
                    cmdResult = 0;
                }
            }
            return cmdResult > 0;
        }

        /// <summary>
        /// 检查表是否存在
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>表是否存在</returns>
        public static bool TableExists(string tableName)
        {
            // The name is bound as a parameter so it never enters the SQL text. Only rows of type
            // 'table' count, so a view or index with that name gives false.
            string sql = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name=@tableName";
            SQLiteParameter[] parameters = { new SQLiteParameter("@tableName", tableName) };
            return Exists(sql, parameters);
        }

        /// <summary>
        /// 获取表的记录数量
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>记录数量</returns>
        public static int GetTableCount(string tableName)
        {
            // The quoted name is read as a single identifier, so a dotted argument such as main.t
            // means a table literally named main.t. A missing or non-integer scalar gives 0.
            string sql = $"SELECT COUNT(*) FROM {QuoteIdentifier(tableName)}";
            object obj = GetSingle(sql);
            if (obj == null || obj == DBNull.Value)
            {
                return 0;
            }
            if (int.TryParse(obj.ToString(), out int result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// 执行 Sql 语句，返回影响的记录数
        /// </summary>
        /// <param name="sqlString">要执行的 SQL 语句</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string sqlString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                try
                {
                    // Only SQLiteException is caught and wrapped; exceptions of any other type
                    // pass up unchanged.
                    connection.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException e)
                {
                    connection.Close();
                    // The wrapper keeps e as its inner exception, so callers can still reach the
                    // SQLite error details through InnerException.
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行 Sql 语句，返回影响记录的编号（插入时常用）
        /// </summary>
        /// <param name="sqlString">要执行的 SQL 语句</param>
        /// <returns>最后插入的记录 ID</returns>
        public static long ExecuteSqlReturnId(string sqlString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                try
                {
                    connection.Open();
                    cmd.ExecuteNonQuery();
                    // LastInsertRowId is tracked per connection, so it is read on this connection
                    // right after the statement. On a fresh connection whose statement inserted
                    // nothing, it is 0.
                    return connection.LastInsertRowId;
                }
                catch (SQLiteException e)
                {
                    connection.Close();
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行带超时的 Sql 语句
        /// </summary>
        /// <param name="sqlString">要执行的 SQL 语句</param>
        /// <param name="timeout">超时时间（秒）</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlByTime(string sqlString, int timeout)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                try
                {
                    connection.Open();
                    // CommandTimeout is in seconds and is set before ExecuteNonQuery so it applies
                    // to this statement.
                    cmd.CommandTimeout = timeout;
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException e)
                {
                    connection.Close();
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }

        /// <summary>
        /// 批量执行 Sql 语句（事务）
        /// </summary>
        /// <param name="sqlStringList">要执行的 SQL 语句列表</param>
        /// <returns>总共影响的记录数</returns>
        public static int ExecuteSqlTran(List<string> sqlStringList)
        {
            // A failure while opening the connection propagates. Any failure after the transaction
            // begins is rolled back and rethrown.
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction tran = conn.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    cmd.Connection = conn;
                    cmd.Transaction = tran;
                    try
                    {
                        int count = 0;
                        // Null, empty and whitespace-only entries are skipped, and the rest share
                        // one command and one transaction. count adds up each statement's affected
                        // rows, so an INSERT of 1 row, a blank entry and an UPDATE of 3 rows
                        // return 4.
                        for (int n = 0; n < sqlStringList.Count; n++)
                        {
                            string sql = sqlStringList[n];
                            if (!string.IsNullOrWhiteSpace(sql))
                            {
                                cmd.CommandText = sql;
                                count += cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                        return count;
                    }
                    catch
                    {
                        tran.Rollback();
                        // A bare throw rethrows the original exception with its stack trace, after
                        // Rollback has undone every statement already run.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 执行带一个字符串参数 @content 的 Sql 语句
        /// </summary>
        /// <param name="sqlString">SQL 语句（需要包含参数 @content）</param>
        /// <param name="content">参数 @content 的字符串内容</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string sqlString, string content)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                // The SQL must name @content. A null content is bound as DBNull, so it stores SQL
                // NULL. A call with a string as the second argument lands in this overload, not in
                // the params one.
                SQLiteParameter myParameter = new SQLiteParameter("@content", DbType.String);
                myParameter.Value = content ?? (object)DBNull.Value;
                cmd.Parameters.Add(myParameter);
                try
                {
                    connection.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException e)
                {
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }

        /// <summary>
        /// 执行带一个字符串参数 @content 的 Sql 语句，返回查询结果（object）
        /// </summary>
        /// <param name="sqlString">SQL 语句（需要包含参数 @content）</param>
        /// <param name="content">参数 @content 的字符串内容</param>
        /// <returns>查询结果（object），如果无结果返回 null</returns>
        public static object ExecuteSqlGet(string sqlString, string content)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                SQLiteParameter myParameter = new SQLiteParameter("@content", DbType.String);
                myParameter.Value = content ?? (object)DBNull.Value;
                cmd.Parameters.Add(myParameter);
                try
                {
                    connection.Open();
                    object obj = cmd.ExecuteScalar();
                    // Returns the first column of the first row. No rows and a NULL value both
                    // come back as null, so callers cannot tell them apart.
                    if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
                catch (SQLiteException e)
                {
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 向数据库里插入二进制格式的字段
        /// </summary>
        /// <param name="strSql">SQL 语句（需要包含参数 @fs）</param>
        /// <param name="fs">要插入的字节数组</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSqlInsertBlob(string strSql, byte[] fs)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, connection))
            {
                // The bytes go in as a Binary parameter named @fs, which the SQL must reference; a
                // null array stores NULL.
                SQLiteParameter myParameter = new SQLiteParameter("@fs", DbType.Binary);
                myParameter.Value = fs ?? (object)DBNull.Value;
                cmd.Parameters.Add(myParameter);
                try
                {
                    connection.Open();
                    int rows = cmd.ExecuteNonQuery();
                    return rows;
                }
                catch (SQLiteException e)
                {
                    throw new Exception("插入二进制数据失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object）
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句</param>
        /// <returns>查询结果（object），如果无结果返回 null</returns>
        public static object GetSingle(string sqlString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                try
                {
                    connection.Open();
                    // ExecuteScalar yields null when there are no rows and DBNull for a NULL cell.
                    // Both map to null here, and GetMaxID, Exists and GetTableCount test for that
                    // null.
                    object obj = cmd.ExecuteScalar();
                    if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
                catch (SQLiteException e)
                {
                    connection.Close();
                    throw new Exception("执行查询失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行一条计算查询结果语句，返回查询结果（object，带超时时间）
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句</param>
        /// <param name="timeout">超时时间（秒）</param>
        /// <returns>查询结果（object），如果无结果返回 null</returns>
        public static object GetSingle(string sqlString, int timeout)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(sqlString, connection))
            {
                try
                {
                    connection.Open();
                    // A call such as GetSingle(sql, 5) binds to this timeout overload rather than
                    // treating 5 as a parameter; the timeout is in seconds.
                    cmd.CommandTimeout = timeout;
                    object obj = cmd.ExecuteScalar();
                    if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
                catch (SQLiteException e)
                {
                    connection.Close();
                    throw new Exception("执行查询失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行查询语句，返回 SQLiteDataReader
        /// </summary>
        /// <param name="strSql">查询 SQL 语句</param>
        /// <returns>SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader(string strSql)
        {
            // The connection sits outside any using block because the reader must keep it open.
            // CommandBehavior.CloseConnection closes it when the caller closes or disposes the
            // reader, so callers must do one of these. If execution throws, the connection is
            // closed here before rethrowing.
            SQLiteConnection connection = new SQLiteConnection(ConnectionString);
            SQLiteCommand cmd = new SQLiteCommand(strSql, connection);
            try
            {
                connection.Open();
                SQLiteDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return myReader;
            }
            catch (SQLiteException e)
            {
                connection.Close();
                throw new Exception("执行查询失败：" + e.Message, e);
            }
        }
        
        /// <summary>
        /// 执行查询语句，返回 DataSet
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句</param>
        /// <returns>DataSet</returns>
        public static DataSet Query(string sqlString)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    // The connection is opened before Fill, so the adapter uses it as it is. The
                    // result table is named "ds".
                    connection.Open();
                    using (SQLiteDataAdapter command = new SQLiteDataAdapter(sqlString, connection))
                    {
                        command.Fill(ds, "ds");
                    }
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("执行查询失败：" + ex.Message, ex);
                }
                return ds;
            }
        }
        
        /// <summary>
        /// 执行查询语句，返回 DataSet（带超时时间）
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句</param>
        /// <param name="timeout">超时时间（秒）</param>
        /// <returns>DataSet</returns>
        public static DataSet Query(string sqlString, int timeout)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            {
                DataSet ds = new DataSet();
                try
                {
                    connection.Open();
                    using (SQLiteDataAdapter command = new SQLiteDataAdapter(sqlString, connection))
                    {
                        // The adapter builds its own SelectCommand from the SQL text, so the
                        // timeout in seconds is set on that command.
                        command.SelectCommand.CommandTimeout = timeout;
                        command.Fill(ds, "ds");
                    }
                }
                catch (SQLiteException ex)
                {
                    throw new Exception("执行查询失败：" + ex.Message, ex);
                }
                return ds;
            }
        }
        
        /// <summary>
        /// 执行查询语句，返回 DataTable
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句</param>
        /// <returns>DataTable</returns>
        public static DataTable QueryTable(string sqlString)
        {
            DataSet ds = Query(sqlString);
            // Query returns a DataSet or throws; the empty DataTable covers a set with no tables.
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return new DataTable();
        }

        /// <summary>
        /// 命令预处理（用于带参数的 SQL 执行）
        /// </summary>
        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
            // Every method with parameters shares this. It opens the connection only when it is
            // not already open, so the transaction method can call it again and again on one open
            // connection.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = CommandType.Text;

            if (cmdParms != null)
            {
                foreach (SQLiteParameter parameter in cmdParms)
                {
                    // Input and InputOutput parameters with a null Value are changed in place to
                    // DBNull on the caller's own objects, so they bind as SQL NULL. Parameters are
                    // added, never replaced, so a reused command must have its Parameters cleared
                    // between statements.
                    if ((parameter.Direction == ParameterDirection.InputOutput || parameter.Direction == ParameterDirection.Input) &&
                        (parameter.Value == null))
                    {
                        parameter.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parameter);
                }
            }
        }

        /// <summary>
        /// 执行 Sql 语句（带参数），返回影响的记录数
        /// </summary>
        /// <param name="sqlString">要执行的 SQL 语句（带参数）</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteSql(string sqlString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                try
                {
                    // PrepareCommand opens the connection inside the try, so a SQLiteException
                    // while opening is wrapped as well. Parameters are cleared after execution,
                    // which detaches the caller's parameter objects from this command.
                    PrepareCommand(cmd, connection, null, sqlString, cmdParms);
                    int rows = cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    return rows;
                }
                catch (SQLiteException e)
                {
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行 Sql 语句（带参数），返回影响记录的编号（插入时常用）
        /// </summary>
        /// <param name="sqlString">要执行的 SQL 语句（带参数）</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>最后插入的记录 ID</returns>
        public static long ExecuteSqlReturnId(string sqlString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                try
                {
                    PrepareCommand(cmd, connection, null, sqlString, cmdParms);
                    cmd.ExecuteNonQuery();
                    // Read before the using block disposes the connection, since the row id
                    // belongs to this connection.
                    long result = connection.LastInsertRowId;
                    cmd.Parameters.Clear();
                    return result;
                }
                catch (SQLiteException e)
                {
                    throw new Exception("执行SQL语句失败：" + e.Message, e);
                }
            }
        }

        /// <summary>
        /// 批量执行 Sql 语句（带参数，使用事务）
        /// </summary>
        /// <param name="sqlStringList">SQL 语句列表（Key 是 SQL，Value 是参数数组）</param>
        public static void ExecuteSqlTran(Hashtable sqlStringList)
        {
            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand())
                {
                    try
                    {
                        // Each key is the SQL text and each value a SQLiteParameter[] or null; any
                        // other value type fails the cast and rolls back. Hashtable keys are
                        // unique and its enumeration does not follow insertion order, so each SQL
                        // text runs once, in no guaranteed order. Clearing Parameters after each
                        // run keeps one statement's parameters from reaching the next.
                        foreach (DictionaryEntry myDE in sqlStringList)
                        {
                            string cmdText = myDE.Key.ToString();
                            SQLiteParameter[] cmdParms = (SQLiteParameter[])myDE.Value;
                            PrepareCommand(cmd, conn, trans, cmdText, cmdParms);

                            cmd.ExecuteNonQuery();
                            cmd.Parameters.Clear();
                        }

                        trans.Commit();
                    }
                    catch
                    {
                        // As in the List overload, a failure here rolls back and rethrows.
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 执行一条计算查询结果语句（带参数），返回查询结果（object）
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句（带参数）</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>查询结果（object），如果无结果返回 null</returns>
        public static object GetSingle(string sqlString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                try
                {
                    PrepareCommand(cmd, connection, null, sqlString, cmdParms);
                    object obj = cmd.ExecuteScalar();
                    // The parameters are cleared before the null check; the result follows the
                    // same null mapping as GetSingle(string).
                    cmd.Parameters.Clear();
                    
                    if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
                catch (SQLiteException e)
                {
                    throw new Exception("执行查询失败：" + e.Message, e);
                }
            }
        }
        
        /// <summary>
        /// 执行查询语句（带参数），返回 SQLiteDataReader
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句（带参数）</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>SQLiteDataReader</returns>
        public static SQLiteDataReader ExecuteReader(string sqlString, params SQLiteParameter[] cmdParms)
        {
            SQLiteConnection connection = new SQLiteConnection(ConnectionString);
            SQLiteCommand cmd = new SQLiteCommand();
            
            try
            {
                PrepareCommand(cmd, connection, null, sqlString, cmdParms);
                // The reader has already executed when the parameters are cleared. The connection
                // stays open for the reader and closes with it.
                SQLiteDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return myReader;
            }
            catch (SQLiteException e)
            {
                connection.Close();
                throw new Exception("执行查询失败：" + e.Message, e);
            }
        }
        
        /// <summary>
        /// 执行查询语句（带参数），返回 DataSet
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句（带参数）</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>DataSet</returns>
        public static DataSet Query(string sqlString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
            using (SQLiteCommand cmd = new SQLiteCommand())
            {
                // PrepareCommand runs outside the try here, so a failure while opening the
                // connection surfaces as the original SQLiteException, without the message prefix.
                // The adapter takes this prepared, open command as its SelectCommand.
                PrepareCommand(cmd, connection, null, sqlString, cmdParms);
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    try
                    {
                        da.Fill(ds, "ds");
                        cmd.Parameters.Clear();
                    }
                    catch (SQLiteException e)
                    {
                        throw new Exception("执行查询失败：" + e.Message, e);
                    }
                    return ds;
                }
            }
        }
        
        /// <summary>
        /// 执行查询语句（带参数），返回 DataTable
        /// </summary>
        /// <param name="sqlString">查询 SQL 语句（带参数）</param>
        /// <param name="cmdParms">SQLite 参数数组</param>
        /// <returns>DataTable</returns>
        public static DataTable QueryTable(string sqlString, params SQLiteParameter[] cmdParms)
        {
            // Returns the first table of the set, or an empty DataTable when there is none.
            DataSet ds = Query(sqlString, cmdParms);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return new DataTable();
        }

        #endregion

        #region 扩展方法

        /// <summary>
        /// 批量插入数据（使用事务，性能更好）
        /// </summary>
        /// <param name="sqlString">插入 SQL 语句（带参数占位符）</param>
        /// <param name="dataList">要插入的数据列表，每个元素是一个参数数组</param>
        /// <returns>成功插入的记录数</returns>
        public static int BatchInsert(string sqlString, List<SQLiteParameter[]> dataList)
        {
            // A null or empty list returns 0 without opening a connection.
            if (dataList == null || dataList.Count == 0)
                return 0;

            using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
            {
                conn.Open();
                using (SQLiteTransaction trans = conn.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand(sqlString, conn, trans))
                {
                    try
                    {
                        int count = 0;
                        // One command is reused inside one transaction. Its Parameters are cleared
                        // before each row so only that row's array is bound, and a null array runs
                        // the SQL with no parameters. Three rows that each insert one record
                        // return 3, and any failure rolls back every row.
                        foreach (SQLiteParameter[] parameters in dataList)
                        {
                            cmd.Parameters.Clear();
                            if (parameters != null)
                            {
                                foreach (SQLiteParameter param in parameters)
                                {
                                    cmd.Parameters.Add(param);
                                }
                            }
                            count += cmd.ExecuteNonQuery();
                        }
                        trans.Commit();
                        return count;
                    }
                    catch
                    {
                        trans.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// 批量更新数据（使用事务）
        /// </summary>
        /// <param name="sqlString">更新 SQL 语句（带参数占位符）</param>
        /// <param name="dataList">要更新的数据列表，每个元素是一个参数数组</param>
        /// <returns>成功更新的记录数</returns>
        public static int BatchUpdate(string sqlString, List<SQLiteParameter[]> dataList)
        {
            // Runs the same per-row loop as BatchInsert, so any statement works here and the
            // result is the total of affected rows.
            return BatchInsert(sqlString, dataList); // 批量更新和插入使用相同的逻辑
        }

        #endregion

        #region 项目数据库管理

        /// <summary>
        /// 设置当前使用的数据库为项目数据库
        /// 数据库文件应该存放在项目目录下
        /// </summary>
        /// <param name="项目目录路径">项目目录的完整路径</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        public static void SetProjectDatabase(string 项目目录路径, string 数据库文件名 = "database.db")
        {
            if (string.IsNullOrEmpty(项目目录路径))
            {
                throw new ArgumentException("项目目录路径不能为空");
            }
            
            // 确保项目目录存在
            if (!Directory.Exists(项目目录路径))
            {
                Directory.CreateDirectory(项目目录路径);
            }
            
            // 构建数据库文件完整路径
            string dbPath = Path.Combine(项目目录路径, 数据库文件名);
            
            // 更新连接字符串
            ConnectionString = $"Data Source={dbPath};Version=3;";
        }

        /// <summary>
        /// 设置当前使用的数据库为项目数据库（通过项目三级路径）
        /// 数据库文件将存放在项目目录下
        /// </summary>
        /// <param name="一级分类名称">一级分类名称</param>
        /// <param name="二级分类名称">二级分类名称</param>
        /// <param name="项目名称">项目名称</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <param name="basePath">基础路径</param>
        public static void SetProjectDatabase(string 一级分类名称, string 二级分类名称, string 项目名称, 
            string 数据库文件名 = "database.db", string basePath = null)
        {
            // All three names are checked for null or empty before Get项目DirectoryPath resolves the
            // directory; basePath is passed along to it.
            if (string.IsNullOrEmpty(一级分类名称))
            {
                throw new ArgumentException("一级分类名称不能为空");
            }
            if (string.IsNullOrEmpty(二级分类名称))
            {
                throw new ArgumentException("二级分类名称不能为空");
            }
            if (string.IsNullOrEmpty(项目名称))
            {
                throw new ArgumentException("项目名称不能为空");
            }

            // 构建项目目录路径
            string projectPath = MyChrom.Entity.项目管理Api.Get项目DirectoryPath(
                一级分类名称, 二级分类名称, 项目名称, basePath);

            // 设置项目数据库
            SetProjectDatabase(projectPath, 数据库文件名);
        }

        /// <summary>
        /// 获取项目数据库文件路径
        /// </summary>
        /// <param name="项目目录路径">项目目录的完整路径</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <returns>数据库文件完整路径</returns>
        public static string GetProjectDatabasePath(string 项目目录路径, string 数据库文件名 = "database.db")
        {
            // Only joins the two parts; it neither touches the connection string nor checks that
            // the file exists.
            if (string.IsNullOrEmpty(项目目录路径))
            {
                throw new ArgumentException("项目目录路径不能为空");
            }
            return Path.Combine(项目目录路径, 数据库文件名);
        }

        /// <summary>
        /// 获取项目数据库文件路径（通过项目三级路径）
        /// </summary>
        /// <param name="一级分类名称">一级分类名称</param>
        /// <param name="二级分类名称">二级分类名称</param>
        /// <param name="项目名称">项目名称</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <param name="basePath">基础路径</param>
        /// <returns>数据库文件完整路径</returns>
        public static string GetProjectDatabasePath(string 一级分类名称, string 二级分类名称, 
            string 项目名称, string 数据库文件名 = "database.db", string basePath = null)
        {
            if (string.IsNullOrEmpty(一级分类名称))
            {
                throw new ArgumentException("一级分类名称不能为空");
            }
            if (string.IsNullOrEmpty(二级分类名称))
            {
                throw new ArgumentException("二级分类名称不能为空");
            }
            if (string.IsNullOrEmpty(项目名称))
            {
                throw new ArgumentException("项目名称不能为空");
            }

            // Uses the same checks and the same directory resolver as the three-name
            // SetProjectDatabase, so both point at the same file for the same arguments.
            string projectPath = MyChrom.Entity.项目管理Api.Get项目DirectoryPath(
                一级分类名称, 二级分类名称, 项目名称, basePath);
            
            return GetProjectDatabasePath(projectPath, 数据库文件名);
        }

        /// <summary>
        /// 创建项目数据库文件（如果不存在）
        /// </summary>
        /// <param name="项目目录路径">项目目录的完整路径</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        public static void CreateProjectDatabase(string 项目目录路径, string 数据库文件名 = "database.db")
        {
            // Unlike SetProjectDatabase, this creates the file and leaves the connection string
            // unchanged.
            string dbPath = GetProjectDatabasePath(项目目录路径, 数据库文件名);
            CreateDatabase(dbPath);
        }

        /// <summary>
        /// 创建项目数据库文件（如果不存在，通过项目三级路径）
        /// </summary>
        /// <param name="一级分类名称">一级分类名称</param>
        /// <param name="二级分类名称">二级分类名称</param>
        /// <param name="项目名称">项目名称</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <param name="basePath">基础路径</param>
        public static void CreateProjectDatabase(string 一级分类名称, string 二级分类名称, 
            string 项目名称, string 数据库文件名 = "database.db", string basePath = null)
        {
            string dbPath = GetProjectDatabasePath(一级分类名称, 二级分类名称, 项目名称, 数据库文件名, basePath);
            CreateDatabase(dbPath);
        }

        /// <summary>
        /// 检查项目数据库是否存在
        /// </summary>
        /// <param name="项目目录路径">项目目录的完整路径</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <returns>数据库文件是否存在</returns>
        public static bool ProjectDatabaseExists(string 项目目录路径, string 数据库文件名 = "database.db")
        {
            string dbPath = GetProjectDatabasePath(项目目录路径, 数据库文件名);
            // Only checks that the file is there, not that it holds a SQLite database.
            return File.Exists(dbPath);
        }

        /// <summary>
        /// 检查项目数据库是否存在（通过项目三级路径）
        /// </summary>
        /// <param name="一级分类名称">一级分类名称</param>
        /// <param name="二级分类名称">二级分类名称</param>
        /// <param name="项目名称">项目名称</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <param name="basePath">基础路径</param>
        /// <returns>数据库文件是否存在</returns>
        public static bool ProjectDatabaseExists(string 一级分类名称, string 二级分类名称, 
            string 项目名称, string 数据库文件名 = "database.db", string basePath = null)
        {
            string dbPath = GetProjectDatabasePath(一级分类名称, 二级分类名称, 项目名称, 数据库文件名, basePath);
            return File.Exists(dbPath);
        }

        /// <summary>
        /// 临时切换到项目数据库执行操作，操作完成后恢复原连接字符串
        /// </summary>
        /// <param name="项目目录路径">项目目录的完整路径</param>
        /// <param name="action">要执行的操作</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        public static void WithProjectDatabase(string 项目目录路径, Action action, 
            string 数据库文件名 = "database.db")
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            // The raw field is saved rather than the property, so an unset string is restored as
            // null and the next read rebuilds the default. Because the field is static, other
            // threads that query while action runs also use the project database.
            string originalConnectionString = _connectionString;
            try
            {
                SetProjectDatabase(项目目录路径, 数据库文件名);
                action();
            }
            finally
            {
                // Runs even when SetProjectDatabase or action throws, so the earlier database is
                // back in use afterwards.
                _connectionString = originalConnectionString;
            }
        }

        /// <summary>
        /// 临时切换到项目数据库执行操作（通过项目三级路径），操作完成后恢复原连接字符串
        /// </summary>
        /// <param name="一级分类名称">一级分类名称</param>
        /// <param name="二级分类名称">二级分类名称</param>
        /// <param name="项目名称">项目名称</param>
        /// <param name="action">要执行的操作</param>
        /// <param name="数据库文件名">数据库文件名（默认为 database.db）</param>
        /// <param name="basePath">基础路径</param>
        public static void WithProjectDatabase(string 一级分类名称, string 二级分类名称, 
            string 项目名称, Action action, 
            string 数据库文件名 = "database.db", string basePath = null)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            string originalConnectionString = _connectionString;
            try
            {
                SetProjectDatabase(一级分类名称, 二级分类名称, 项目名称, 数据库文件名, basePath);
                action();
            }
            finally
            {
                // Restores the field in the same way, including when one of the name checks
                // throws.
                _connectionString = originalConnectionString;
            }
        }

        #endregion
        
        #region 数据库管理辅助方法
        
        /// <summary>
        /// 创建数据库文件（如果不存在）
        /// </summary>
        /// <param name="dbPath">数据库文件路径</param>
        public static void CreateDatabase(string dbPath)
        {
            if (string.IsNullOrEmpty(dbPath))
            {
                throw new ArgumentException("数据库路径不能为空");
            }
            
            // An existing file is left untouched, so a second call does nothing. CreateFile writes
            // an empty file, which SQLite opens as a new database.
            if (!File.Exists(dbPath))
            {
                // 确保目录存在
                string directory = Path.GetDirectoryName(dbPath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    // The folder is created first so CreateFile can write into a path whose
                    // directory did not exist yet.
                    Directory.CreateDirectory(directory);
                }
                
                // 创建空的 SQLite 数据库文件
                SQLiteConnection.CreateFile(dbPath);
            }
        }
        
        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="backupPath">备份文件路径</param>
        public static void BackupDatabase(string backupPath)
        {
            // Uses the file named by the current connection string, so after SetProjectDatabase
            // this backs up the project database.
            string dbPath = GetDatabasePath();
            if (string.IsNullOrEmpty(dbPath) || !File.Exists(dbPath))
            {
                throw new Exception("数据库文件不存在");
            }
            
            // 确保备份目录存在
            string directory = Path.GetDirectoryName(backupPath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            
            // The true argument overwrites any file already at backupPath.
            File.Copy(dbPath, backupPath, true);
        }
        
        /// <summary>
        /// 压缩/优化数据库（VACUUM）
        /// </summary>
        public static void Vacuum()
        {
            // A single string argument binds to ExecuteSql(string), not to the params or @content
            // overloads. VACUUM rebuilds the file on the current connection string's database.
            ExecuteSql("VACUUM");
        }
        
        /// <summary>
        /// 获取数据库文件大小
        /// </summary>
        /// <returns>数据库文件大小（字节）</returns>
        public static long GetDatabaseSize()
        {
            // Returns 0 both when no Data Source can be parsed and when the file is missing;
            // otherwise returns its size on disk in bytes.
            string dbPath = GetDatabasePath();
            if (string.IsNullOrEmpty(dbPath) || !File.Exists(dbPath))
                return 0;
            
            FileInfo fileInfo = new FileInfo(dbPath);
            return fileInfo.Length;
        }
        
        #endregion
    }
}
