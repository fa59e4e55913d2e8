/*
 * Wraps one ADO.NET connection and one reusable command, using OleDb or SqlClient according to
 * global_Set, and offers helpers that execute statements, read single values, fill DataSets and
 * push DataTable changes. Each helper first calls IniConnect with the stored conMsg, which closes
 * the previous connection and opens a fresh one. It then sets the shared command's text and runs
 * it, logs through SaveLog, and closes again unless a transaction is running. The _isDoing_事务 flag
 * is the shared state: while it is set, IniConnect keeps the open connection and CloseConnect does
 * nothing, so every call between BeginTransaction and Commit or RollBack runs on one connection
 * and one transaction. On failure the helpers record the message in sErrMsg and the log and return
 * a default value, unless global_Set.willThrowSqlError asks them to rethrow.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace service_Manage.Database
{
    /// <summary>
    /// IniConnect must succeed once with a ConnectMsg before the helpers work. Each helper passes
    /// the stored conMsg back into IniConnect, so while conMsg is null every helper returns its
    /// failure value.
    /// </summary>
    public class DBConnect
    {
        /// <summary>
        /// Same object as dbConnectBase, assigned in IniConnect. Save_图片 casts it to SqlConnection
        /// to run its own command.
        /// </summary>
        public IDbConnection DbConnect1;
        /// <summary>
        /// Holds the copy made in IniConnect. It is stored before the open is attempted, so it is
        /// kept even when opening fails.
        /// </summary>
        public ConnectMsg conMsg;
        /// <summary>
        /// Cleared by a successful open in IniConnect. Otherwise it holds either the open
        /// exception's message or the message and SQL text written by SaveSqlThrow.
        /// </summary>
        public string sErrMsg;
        /// <summary>
        /// _ExecuteSQL resets this to false on each call and sets it to true when ExecuteNonQuery
        /// reports fewer than one affected row. The identity path never sets it.
        /// </summary>
        public bool isModiZero;
        private IDbConnection dbConnectBase;
        /// <summary>
        /// One command shared by every helper. Each helper overwrites CommandText and Connection
        /// before running it. BeginTransaction attaches the transaction here, so later helper calls
        /// join the transaction without further setup.
        /// </summary>
        private IDbCommand dbCommandBase;
        private IDbTransaction dbTransactionBase;
        /// <summary>
        /// While true, IniConnect reuses the open connection and CloseConnect returns at once.
        /// Commit and RollBack clear it.
        /// </summary>
        public bool _isDoing_事务;
        public int _int_本机号 = -1;

        /// <summary>
        /// dbConnectBase stays null until the first IniConnect. The CloseConnect call inside that
        /// first IniConnect hits the null, and the empty catch there absorbs the error.
        /// </summary>
        public DBConnect()
        {
            this.DbConnect1 = null;
            this.conMsg = null;
            dbCommandBase = null;
            dbTransactionBase = null;
            this.sErrMsg = "";
            this.isModiZero = false;
        }

        /// <summary>
        /// Returns false for null settings or an empty sLoginName. Inside a transaction with an
        /// open connection it returns true and changes nothing, so any settings passed at that
        /// point are ignored. Otherwise it copies the settings, closes the old connection and
        /// builds a provider-specific connection from getConnectString(). It then opens the
        /// connection and binds a new command to it. If the open fails, the exception message goes
        /// to sErrMsg and the method returns false, and the unopened connection stays in
        /// dbConnectBase.
        /// </summary>
        public bool IniConnect(ConnectMsg conMsg1)
        {
            if (conMsg1 == null)
            {
                return false;
            }
            if (conMsg1.sLoginName == "")
            {
                return false;
            }
            // The connection is reused only while it is still open. If a transaction is flagged
            // but the connection has closed, the code falls through and builds a new one.
            if ((this._isDoing_事务) && (this.dbConnectBase.State == ConnectionState.Open))
            {
                return true;
            }
            this.conMsg = conMsg1.Copy(conMsg1);
            this.CloseConnect();   //关闭上一个连接，再建新的连接
            this.dbConnectBase = this.iMakeConnect();
            this.dbConnectBase.ConnectionString = this.conMsg.getConnectString();
            this.DbConnect1 = this.dbConnectBase;
            try
            {
                this.dbConnectBase.Open();
                // A new command is made only outside a transaction, because the early return above
                // skips this. The Transaction set by BeginTransaction therefore stays on the
                // command until Commit or RollBack.
                this.dbCommandBase = this.iMakeCommand();
                this.dbCommandBase.Connection = this.dbConnectBase;

                this.sErrMsg = "";
                return true;
            }
            catch (Exception ex)
            {
                this.sErrMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Closes the connection but does not dispose it. Errors are swallowed, including the null
        /// connection before the first IniConnect. The early return keeps helper calls made inside
        /// a transaction from closing the shared connection.
        /// </summary>
        public void CloseConnect()
        {
            if (this._isDoing_事务)
            {
                return;
            }

            try
            {
                if (this.dbConnectBase.State == ConnectionState.Open)
                {
                    this.dbConnectBase.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Chooses the provider from two global settings. It returns SqlConnection when
        /// isAccessDatabase is false, and OleDbConnection when it is true and str_单机数据库类型 equals
        /// "ACCESS". Any other type string gives null.
        /// </summary>
        private IDbConnection iMakeConnect()
        {
            if (global_Set.isAccessDatabase)
            {
                if (global_Set.str_单机数据库类型 == "ACCESS")
                {
                    return new OleDbConnection();
                }
            }
            else
            {
                return new SqlConnection();
            }
            return null;
        }

        /// <summary>
        /// Uses the same rule as iMakeConnect, so the command matches the connection type that
        /// IniConnect built.
        /// </summary>
        public IDbCommand iMakeCommand()
        {
            if (global_Set.isAccessDatabase)
            {
                if (global_Set.str_单机数据库类型 == "ACCESS")
                {
                    return new OleDbCommand();
                }
            }
            else
            {
                return new SqlCommand();
            }
            return null;
        }

        /// <summary>
        /// Uses the same rule as iMakeConnect. GetDataSet and UpdateDataTable rely on it to get an
        /// adapter of the matching provider.
        /// </summary>
        public IDbDataAdapter iMakeAdapter()
        {
            if (global_Set.isAccessDatabase)
            {
                if (global_Set.str_单机数据库类型 == "ACCESS")
                {
                    return new OleDbDataAdapter();
                }
            }
            else
            {
                return new SqlDataAdapter();
            }
            return null;
        }


        /// <summary>
        /// Needs a prior successful IniConnect, because it uses both dbConnectBase and
        /// dbCommandBase. The flag is raised so that later helper calls reuse this connection
        /// instead of replacing it. The transaction is put on the shared command so those calls run
        /// inside it.
        /// </summary>
        public void BeginTransaction()
        {
            this._isDoing_事务 = true;
            if (this.dbConnectBase.State != ConnectionState.Open)
            {
                this.dbConnectBase.Open();
            }
            this.dbTransactionBase = this.dbConnectBase.BeginTransaction();
            this.dbCommandBase.Transaction = this.dbTransactionBase;
        }

        /// <summary>
        /// The flag is cleared before CloseConnect. Without that order, CloseConnect would see a
        /// running transaction and leave the connection open.
        /// </summary>
        public void Commit()
        {
            this.dbTransactionBase.Commit();
            this._isDoing_事务 = false;
            this.CloseConnect();
        }

        /// <summary>
        /// Reopens a closed connection before rolling back. The exception serves only the error log
        /// entry, which records its message and stack trace. The flag is then cleared so that
        /// CloseConnect really closes.
        /// </summary>
        public void RollBack(Exception ex)
        {
            if (this.dbConnectBase.State != ConnectionState.Open)
            {
                this.dbConnectBase.Open();
            }

            this.dbTransactionBase.Rollback();
            SaveLog.Write_Sql("[执行SQL异常-回滚]信息：" + ex.Message + "\r\n" + ex.StackTrace, SqlLogType.Error);

            this._isDoing_事务 = false;
            this.CloseConnect();
        }

        /// <summary>
        /// Returns false on failure, unless willThrowSqlError makes it rethrow. It also returns
        /// true when no rows changed, so check isModiZero for that case.
        /// </summary>
        public bool ExecuteSQL(string strSql)
        {
            int AutoID = 0;
            return _ExecuteSQL(strSql, false, false, ref AutoID);
        }

        /// <summary>
        /// Rethrows every execution error whatever willThrowSqlError says. A failed IniConnect
        /// still returns quietly, because _ExecuteSQL returns false before its try block.
        /// </summary>
        public void ExecuteSQL_throw(string strSql)
        {
            int AutoID = 0;
            _ExecuteSQL(strSql, true, false, ref AutoID);
        }

        /// <summary>
        /// 执行SQL并返回受影响的主动增加字段的表的主键
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="AutoID">返回受影响的主动增加字段的表的主键</param>
        /// <returns></returns>
        public bool ExecuteSQL(string strSql, ref int AutoID)
        {
            // The identity path appends ";Select @@identity" to the statement, so the insert and
            // the identity read run in one batch on one connection. The call is logged as OK_Edit
            // and leaves isModiZero false.
            return _ExecuteSQL(strSql, false, true, ref AutoID);
        }

        /// <summary>
        /// Shared body of the ExecuteSQL overloads. mustThrow forces a rethrow on execution errors,
        /// and getAutoID switches from ExecuteNonQuery to an identity scalar written into AutoID.
        /// The method returns true on any completed execution and false, or throws, otherwise.
        /// </summary>
        private bool _ExecuteSQL(string strSql, bool mustThrow, bool getAutoID, ref int AutoID)
        {
            if (!this.IniConnect(this.conMsg))
            {
                return false;
            }

            bool isok = true;
            this.isModiZero = false;

            // The error log records this converted CommandText, while the success logs below
            // record the caller's original strSql.
            this.dbCommandBase.CommandText = CommFun.AutoConvertSql(strSql);
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            int r = 0;
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }

                if (!getAutoID)
                {
                    r = this.dbCommandBase.ExecuteNonQuery();                    
                }
                else
                {
                    // If @@identity is NULL, Convert.ToInt32 on DBNull throws, and the catch path
                    // reports failure with AutoID unchanged.
                    this.dbCommandBase.CommandText = this.dbCommandBase.CommandText + ";Select @@identity";
                    AutoID = Convert.ToInt32(this.dbCommandBase.ExecuteScalar());                    
                }
            }
            catch (Exception ex)
            {
                isok = false;

                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, ex.Message);
                }
                catch
                {
                }
                // Inside a transaction this call does nothing. The caller, such as
                // ExecuteUpdateSQL, is left to roll back on the same open connection.
                this.CloseConnect();

                if (mustThrow)
                {
                    throw ex;
                }
                if (global_Set.willThrowSqlError)
                {
                    throw ex;
                }
                return false;
            }

            // For example, an UPDATE that matches no rows gives r = 0, which is logged as
            // OK_Edit_0_Line and sets isModiZero. A result of r = 3 is logged as OK_Edit.
            if (r < 1 && !getAutoID)
            {
                SaveLog.Write_Sql(strSql, SqlLogType.OK_Edit_0_Line);
                this.isModiZero = true;
            }
            else
            {
                SaveLog.Write_Sql(strSql, SqlLogType.OK_Edit);
            }

            if (!this._isDoing_事务)
            {
                this.CloseConnect();
            }
            
            return isok;
        }

        /// <summary>
        /// Runs a schema script only when two rows in sys_Global_Set match: 软件标识 must equal
        /// "SG_JXC" and 数据库版本 must equal old_ver. The script and the new version value are written
        /// in one transaction. It returns true only after Commit, and returns false on a mismatch
        /// or on any exception, which triggers a rollback.
        /// </summary>
        public bool ExecuteUpdateSQL(string strSql, string old_ver, string new_ver)
        {
            if (!this.IniConnect(this.conMsg))
            {
                return false;
            }

            bool beginT = false;
            //事务加入
            try
            {
                //判断是否是这个软件，防止相同结构下被授权到其他软件产品

                string s = GetStringValue("Select 文字值 From sys_Global_Set Where 设置组名='数据库设置' and 变量名='软件标识'");
                // GetStringValue returns "" when no row exists or the read fails, so both of those
                // cases also end here with false. Neither check runs inside the transaction.
                if (s != "SG_JXC")
                {
                    return false;
                }

                s = GetStringValue("Select 文字值 From sys_Global_Set Where 设置组名='数据库设置' and 变量名='数据库版本'");
                if (s != old_ver)
                {
                    return false;
                }

                BeginTransaction();
                beginT = true;
                // This is a plain split, so a statement must not contain ';' inside a string
                // literal. For example, "a;;b " yields "a", "" and "b ". The blank piece is
                // skipped and "a" and "b" are executed.
                string[] sslist = strSql.Split(';');
                for (int i = 0; i < sslist.Length; i++)
                {
                    if (sslist[i].Trim() != "")
                    {
                        // Each call reuses the transaction's connection, because IniConnect
                        // returns early while the flag is set. Any failure throws to the catch
                        // below.
                        this.ExecuteSQL_throw(sslist[i].Trim());
                    }
                }

                // A null new_ver is stored as an empty string, and single quotes in it are doubled
                // for the literal.
                this.ExecuteSQL_throw("update sys_Global_Set set 文字值='" + (new_ver ?? "").Replace("'", "''") + "' Where 设置组名='数据库设置' and 变量名='数据库版本'");
                this.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // beginT separates failures that happen after BeginTransaction, which need a
                // rollback, from earlier ones that have no transaction.
                if (beginT)
                {
                    this.RollBack(ex);
                }
                return false;
            }
            finally
            {
                // This also closes the connection on the early false returns from the two checks.
                // After Commit or RollBack the flag is already false.
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
        }

        public DataSet GetDataSet(string strSql)
        {
            return this.GetDataSet(strSql, "", true);
        }

        public DataSet GetDataSet(string strSql, string strTableName)
        {
            return this.GetDataSet(strSql, strTableName, true);
        }

        /// <summary>
        /// With SpaceIsNull true, an empty first table is returned as null, just like a failure.
        /// Pass false to receive an empty DataSet instead. A non-blank strTableName renames the
        /// adapter's default "Table" mapping, so the result table carries that name.
        /// </summary>
        public DataSet GetDataSet(string strSql, string strTableName, bool SpaceIsNull)
        {
            if (!this.IniConnect(this.conMsg))
            {
                return null;
            }

            strSql = CommFun.AutoConvertSql(strSql);
            
            this.dbCommandBase.CommandText = strSql;
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            IDbDataAdapter dbAdapterBase = this.iMakeAdapter();
            dbAdapterBase.SelectCommand = this.dbCommandBase;
            DataSet dsSource = new DataSet();
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                if (strTableName.Trim() == "")
                {
                    dbAdapterBase.Fill(dsSource);
                }
                else
                {
                    dbAdapterBase.TableMappings.Add("Table", strTableName);
                    dbAdapterBase.Fill(dsSource);
                }

                if (SpaceIsNull)
                {
                    if (dsSource.Tables[0].Rows.Count < 1)
                    {
                        dsSource = null;
                    }
                }
            }
            catch (Exception E)
            {
                dsSource = null;
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return dsSource;
            }
            finally
            {
                // This runs before the success log below, and it also runs on the catch path's
                // return.
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
            SaveLog.Write_Sql(strSql, SqlLogType.OK_Query);
            return dsSource;
        }

        /// <summary>
        /// ExecuteScalar reads the first column of the first row. No row or a NULL value gives 0,
        /// and failure also gives 0. The value is parsed from its ToString, so a decimal 12.5 fails
        /// int.Parse and takes the error path.
        /// </summary>
        public int GetIntValue(string strSql)
        {
            int result = 0;
            if (!this.IniConnect(this.conMsg))
            {
                return result;
            }

            strSql = CommFun.AutoConvertSql(strSql);

            this.dbCommandBase.CommandText = strSql;
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
             
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                object o = this.dbCommandBase.ExecuteScalar();
                if ((o != null) && (o.GetType() != typeof(DBNull)))
                {
                    result = int.Parse(o.ToString());
                }
            }
            catch (Exception E)
            {
                result = 0;
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return result;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
            SaveLog.Write_Sql(strSql, SqlLogType.OK_Query);
            return result;
        }

        /// <summary>
        /// Works like GetIntValue but parses with long.Parse. It returns 0 for no row, NULL or
        /// failure.
        /// </summary>
        public long GetLongValue(string strSql)
        {
            long result = 0;
            if (!this.IniConnect(this.conMsg))
            {
                return result;
            }
            strSql = CommFun.AutoConvertSql(strSql);

            this.dbCommandBase.CommandText = strSql;
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                object o = this.dbCommandBase.ExecuteScalar();
                if ((o != null) && (o.GetType() != typeof(DBNull)))
                {
                    result = long.Parse(o.ToString());
                }
            }
            catch (Exception E)
            {
                result = 0;
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return result;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
            SaveLog.Write_Sql(strSql, SqlLogType.OK_Query);
            return result;
        }

        /// <summary>
        /// Returns the scalar's ToString. No row, NULL and failure all give "", so callers such as
        /// ExecuteUpdateSQL cannot tell these cases apart.
        /// </summary>
        public string GetStringValue(string strSql)
        {
            string result = "";
            if (!this.IniConnect(this.conMsg))
            {
                return result;
            }
            strSql = CommFun.AutoConvertSql(strSql);

            this.dbCommandBase.CommandText = strSql;
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                object o = this.dbCommandBase.ExecuteScalar();
                if ((o != null) && (o.GetType() != typeof(DBNull)))
                {
                    result = o.ToString();
                }
            }
            catch (Exception E)
            {
                result = "";
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return result;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }

            SaveLog.Write_Sql(strSql, SqlLogType.OK_Query);
            return result;
        }

        /// <summary>
        /// Works like GetIntValue but parses with decimal.Parse. It returns 0 for no row, NULL or
        /// failure.
        /// </summary>
        public decimal GetDecimalValue(string strSql)
        {
            decimal result = 0;
            if (!this.IniConnect(this.conMsg))
            {
                return result;
            }
            strSql = CommFun.AutoConvertSql(strSql);

            this.dbCommandBase.CommandText = strSql;
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                object o = this.dbCommandBase.ExecuteScalar();
                if ((o != null) && (o.GetType() != typeof(DBNull)))
                {
                    result = decimal.Parse(o.ToString());
                }
            }
            catch (Exception E)
            {
                result = 0;
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return result;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }

            SaveLog.Write_Sql(strSql, SqlLogType.OK_Query);
            return result;
        }

        /// <summary>
        /// DateTime.MinValue marks no row, NULL or failure. The value round-trips through ToString
        /// and DateTime.Parse, so both use the current culture.
        /// </summary>
        public DateTime GetDateTimeValue(string strSql)
        {
            DateTime result = DateTime.MinValue;
            if (!this.IniConnect(this.conMsg))
            {
                return result;
            }
            strSql = CommFun.AutoConvertSql(strSql);

            this.dbCommandBase.CommandText = strSql;
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                object o = this.dbCommandBase.ExecuteScalar();
                if ((o != null) && (o.GetType() != typeof(DBNull)))
                {
                    result = DateTime.Parse(o.ToString());
                }
            }
            catch (Exception E)
            {
                result = DateTime.MinValue;
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return result;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
            SaveLog.Write_Sql(strSql, SqlLogType.OK_Query);
            return result;
        }

        /// <summary>
        /// Loads the whole result through GetDataSet and counts the rows of the first table. An
        /// empty result comes back as null there, so it gives 0, and so does a failed query.
        /// </summary>
        public int GetRecordCount(string strSql)
        {
            int result = 0;
            DataSet ds = this.GetDataSet(strSql);
            if (ds != null)
            {
                if (ds.Tables.Count > 0)
                {
                    result = ds.Tables[0].Rows.Count;
                }
            }
            return result;
        }

        public int GetLastID()
        {
            int result = -1;
            if (!this.IniConnect(this.conMsg))
            {
                return result;
            }
            this.dbCommandBase.CommandType = CommandType.Text;
            this.dbCommandBase.Connection = this.dbConnectBase;
            this.dbCommandBase.CommandText = "Select @@IDENTITY";

            if (global_Set.str_单机数据库类型 == "SQLITE")
            {
                this.dbCommandBase.CommandText = "Select LAST_INSERT_ROWID()";
            }

            try
            {
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }

                result = int.Parse(this.dbCommandBase.ExecuteScalar().ToString());
            }
            catch (Exception E)
            {
                result = -1;
                try
                {
                    this.SaveSqlThrow(this.dbCommandBase.CommandText, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
                return result;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
            SaveLog.Write_Sql(this.dbCommandBase.CommandText, SqlLogType.OK_Query);
            return result;
        }

        /// <summary>
        /// sErrMsg is set before the log write, so it keeps the message even if SaveLog throws.
        /// Most callers wrap this call in an empty catch for that reason.
        /// </summary>
        private void SaveSqlThrow(string SqlText, string Message)
        {
            this.sErrMsg = Message + "\r\n错误 SQL：\r\n" + SqlText;

            SaveLog.Write_Sql("\r\n[异常信息] " + Message + "\r\n[SQL语句]  " + SqlText, SqlLogType.Error);
        }

        /// <summary>
        /// Calls the CrosstabEx procedure, passing the query and the three names as quoted strings
        /// with single quotes doubled, and the two integers unquoted. For example, a='x' inside
        /// str_Query is sent as a=''x''. The result goes through GetDataSet, so an empty crosstab
        /// returns null.
        /// </summary>
        public DataSet CrossQuery(string str_Query, string Vname, string Hname, string Value, int Hsum, int Vsum)
        {
            str_Query = str_Query.Replace("'", "''");
            string _sql = "exec CrosstabEx '"
                    + str_Query + "'"
                    + ",'" + (Vname ?? "").Replace("'", "''") + "'"
                    + ",'" + (Hname ?? "").Replace("'", "''") + "'"
                    + ",'" + (Value ?? "").Replace("'", "''") + "'"
                    + "," + Hsum.ToString()
                    + "," + Vsum.ToString() + "";

            return this.GetDataSet(_sql);
        }

        /// <summary>
        /// strSql is the SELECT from which the command builder derives INSERT, UPDATE and DELETE
        /// commands, so its result must identify the rows of dtNewData. The method returns the
        /// count of changed rows that Update wrote. A failed connect or a swallowed error gives -1.
        /// This is the only helper whose SQL text is not passed through AutoConvertSql.
        /// </summary>
        public int UpdateDataTable(string strSql, DataTable dtNewData)
        {
            if (!this.IniConnect(this.conMsg))
            {
                return -1;
            }

            try
            {
                this.dbCommandBase.CommandText = strSql;
                IDbDataAdapter dbAdapterBase = this.iMakeAdapter();
                dbAdapterBase.SelectCommand = this.dbCommandBase;
                if (this.dbCommandBase.Connection.State != ConnectionState.Open)
                {
                    this.dbCommandBase.Connection.Open();
                }
                int result = 0;
                // This branch depends only on isAccessDatabase, and the cast to the concrete
                // adapter type is what the provider's command builder needs.
                if (global_Set.isAccessDatabase)
                {
                    OleDbDataAdapter adapter = (OleDbDataAdapter)dbAdapterBase;
                    // Creating the builder attaches it to the adapter, which is how Update gets
                    // its generated commands. The variable itself is not read again.
                    OleDbCommandBuilder myCommandBuilder = new OleDbCommandBuilder(adapter);
                    result = adapter.Update(dtNewData);
                    adapter.Dispose();
                }
                else
                {
                    SqlDataAdapter adapter = (SqlDataAdapter)dbAdapterBase;
                    SqlCommandBuilder myCommandBuilder = new SqlCommandBuilder(adapter);
                    result = adapter.Update(dtNewData);
                    adapter.Dispose();
                }
                SaveLog.Write_Sql(strSql, SqlLogType.OK_Edit);
                return result;
            }
            catch (Exception E)
            {
                try
                {
                    this.SaveSqlThrow(strSql, E.Message);
                }
                catch
                {
                }
                if (global_Set.willThrowSqlError)
                {
                    throw E;
                }
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
            return -1;
        }

        //保存图片到数据库中.
        public bool Save_图片(string tableName, string columnName, byte[] content, string whereSQL)
        {
            // Writes content into one column through a parameter. It returns true only when
            // exactly one row changed, so zero or several matching rows give false. Errors are
            // logged and never rethrown, whatever willThrowSqlError says.
            if (content == null)
            {
                return false;
            }
            if (!this.IniConnect(this.conMsg))
            {
                return false;
            }

            //拼写SQL语句
            string sql = "Update " + tableName + " Set " + columnName + "=@" + columnName;
            // whereSQL is appended after a single space, so it must carry its own Where keyword.
            // For example, tableName T, columnName Photo and whereSQL "Where ID=5" give "Update T
            // Set Photo=@Photo Where ID=5".
            sql = sql + " " + whereSQL;

            SqlCommand sqlComm = new SqlCommand(sql, this.DbConnect1 as SqlConnection);
            // The constructor's second argument sets the value to the column name. The next line
            // replaces it with the byte content.
            SqlParameter para = new SqlParameter("@" + columnName, columnName);
            para.Value = content;
            sqlComm.Parameters.Add(para);

            SqlDataAdapter updateDa = new SqlDataAdapter();
            try
            {
                updateDa.UpdateCommand = sqlComm;
                // The adapter only holds the command, and the statement is run directly with
                // ExecuteNonQuery on the connection opened by IniConnect.
                return updateDa.UpdateCommand.ExecuteNonQuery() == 1;
            }
            catch (System.Exception ex)
            {
                this.SaveSqlThrow(sql, ex.Message);
                return false;
            }
            finally
            {
                if (!this._isDoing_事务)
                {
                    this.CloseConnect();
                }
            }
        }
    }
}
