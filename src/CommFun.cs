/*
 * Static helpers for a WinForms data program: numeric sums over DataTable columns and DataGridView
 * cells, with an optional key-column filter; grid row numbering and row selection; amounts written
 * out as uppercase Chinese money; rounding modes; small string, swap and reflection helpers; and
 * rewriting of SQL text for Access or SQLite. The grid sums convert cells through DataType, and
 * GetSumStrFrom_Dgv builds on the unfiltered grid sum, reading -1 as failure. AutoConvertSql is
 * the SQL entry point. Depending on global_Set flags it runs either the Access chain or the SQLite
 * chain, then turns any leftover [limit] marker into a space.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;

namespace service_Manage
{
    /// <summary>
    /// Every member is static; the only shared state is the SqlExecuteCount counter.
    /// </summary>
    public class CommFun
    {
        #region========== 求指定数据列，指定列值的，数值求和 ==========
        /// <summary>
        /// 求指定数据列的数值求和
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="ColumnName">所有待求和的列名</param>
        public static decimal GetSumFromDataTable(DataTable dt, string ColumnName)
        {
            // The sum starts at zero, so an empty table, or one where every cell is DBNull,
            // returns 0.
            decimal d_Sum = 0;
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // DBNull cells are skipped. Each other value is summed through its string
                    // form, so a text cell "12.5" adds 12.5.
                    if (dt.Rows[i][ColumnName] != DBNull.Value)
                    {
                        d_Sum += System.Convert.ToDecimal(dt.Rows[i][ColumnName].ToString());
                    }
                }
            }
            catch 
            {
                // Any exception, such as an unknown column name or a cell whose text does not
                // parse, drops the partial sum and returns -1.
                return -1;
            }

            return d_Sum;

        }
        /// <summary>
        ///  求指定数据列，指定列值的，数值求和
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="ColumnName">待求和的列名称</param>
        /// <param name="FindColumn">指定列</param>
        /// <param name="FindValue">指定值</param>
        public static decimal GetSumFromDataTable(DataTable dt, string ColumnName, string FindColumn, string FindValue)
        {
            decimal d_Sum = 0;
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A row counts only when the amount cell is not DBNull and the key cell's text
                    // equals FindValue exactly. DBNull's text is empty, so FindValue "" matches
                    // rows with a DBNull key.
                    if (dt.Rows[i][ColumnName] != DBNull.Value
                        && dt.Rows[i][FindColumn].ToString() == FindValue)
                    {
                        d_Sum += System.Convert.ToDecimal(dt.Rows[i][ColumnName].ToString());
                    }
                }
            }
            catch 
            {
                return -1;
            }

            return d_Sum;
        }
        #endregion

        /// <summary>
        /// 求出dgv指定数据列的数值求和
        /// </summary>
        /// <param name="dgv_Main">DataGridView</param>
        /// <param name="ColumnName">待求和的列名称</param>
        public static decimal GetSumFrom_Dgv(DataGridView dgv_Main, string ColumnName)
        {
            decimal d_Sum = 0;
            try
            {
                for (int i = 0; i < dgv_Main.Rows.Count; i++)
                {          
                    // decimal_from_obj maps null, DBNull and unparsable text to 0, so the new-row
                    // placeholder adds 0. Only a missing column or a null grid reaches the catch.
                    d_Sum += DataType.decimal_from_obj(dgv_Main.Rows[i].Cells[ColumnName].Value);
                }
            }
            catch 
            {
                return -1;
            }

            return d_Sum;
        }
        /// <summary>
        /// GetSum 求出指定数据列，指定列值的，数值求和
        /// </summary>
        /// <param name="dgv_Main">DataGridView</param>
        /// <param name="ColumnName">待求和的列名称</param>
        /// <param name="FindColumn">指定列名称</param>
        /// <param name="FindValue">指定的值</param>
        public static decimal GetSumFrom_Dgv(DataGridView dgv_Main, string ColumnName, string FindColumn, string FindValue)
        {
            decimal d_Sum = 0;
            try
            {
                for (int i = 0; i < dgv_Main.Rows.Count; i++)
                {
                    // A null key cell, as in the new row at the end, compares as an empty string.
                    if (DataType.string_from_obj(dgv_Main.Rows[i].Cells[FindColumn].Value) == FindValue )
                    {
                        // A matching row whose amount does not parse counts as 0 and does not fail
                        // the sum.
                        d_Sum += DataType.decimal_from_obj(dgv_Main.Rows[i].Cells[ColumnName].Value);
                    }
                }
            }
            catch
            {
                return -1;
            }
            return d_Sum;
        }
        /// <summary>
        /// 指定数据列求和， 拼接出总计字符串
        /// </summary>
        /// <param name="dgv_Main">主dgv</param>
        /// <param name="Caption">描述性文字</param>
        /// <param name="ColumnName">指定列名称</param>
        /// <param name="Format">格式化字符串</param>
        public static string GetSumStrFrom_Dgv(DataGridView dgv_Main, string Caption, string ColumnName,string Format)
        {
            // A sum of exactly -1 is read as failure and gives an empty string.
            decimal d_Sum = CommFun.GetSumFrom_Dgv(dgv_Main, ColumnName);
            if (d_Sum == -1)
            {
                return "";
            }

            string strSum = Caption + d_Sum.ToString(Format);
            // When Caption holds the %% placeholder, every %% is replaced by the sum instead of
            // appending it. Example: Caption "合计:%%元", Format "0.00" and sum 12.5 give
            // "合计:12.50元".
            if (Caption.Contains("%%"))
            {
                strSum = Caption.Replace("%%", d_Sum.ToString(Format));
            }
            return strSum;
        }

        /// <summary>
        /// 数据表表头行序号
        /// </summary>
        public static void setDgvSequence(DataGridView dgv)
        {
            // Header numbers are 1-based, so row 0 shows "1". The new-row placeholder, when the
            // grid has one, is counted in Rows and is numbered too.
            for (int i = 1; i <= dgv.Rows.Count; i++)
            {
                dgv.Rows[i - 1].HeaderCell.Value = i.ToString();
            }
        }

        /// <summary>
        /// 转换为人民币大写金额
        /// </summary>
        /// <param name="DisplayZero">毫、厘位为0时，是否显示零</param>
        public static string ToChineseMoney(decimal DataInput, bool DisplayZero)
        {
            int FixIndex;
            // Units run from the smallest place upward: 分, 角, 元, then 拾佰仟 repeating under 万, 亿 and
            // 兆.
            string[] Unit = new string[] { "分", "角", "元", "拾", "佰", "仟", "万", "拾", "佰", "仟", "亿", "拾", "佰", "仟", "兆", "拾", "佰", "仟" };
            string[] UpperCase = new string[] { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };

            //to_double,保留两位有效数字
            string DataStr = DataInput.ToString("0.##");
            //分
            if (DataStr.IndexOf(".") == -1)
            {
                // FixIndex shifts the unit table so the last digit lands on 元 (2), 角 (1) or 分 (0).
                // It equals 2 minus the number of decimal places.
                FixIndex = 2;
            }
            else
            {
                // Example 12.5: the point is at index 2 and the length is 4, so 2+3-4 = 1, meaning
                // one decimal place.
                FixIndex = ((DataStr.IndexOf(".") + 3) - DataStr.Length);
            }
            if (FixIndex < 0)
            {
                return "Error: ToChineseMoney 函数出错，小数位过多。";
            }

            string PureNumberStr = DataStr.Replace(".", "");
            string Result = "";

            // For -12.5, DataStr "-12.5" gives 3+3-5 = 1, the same FixIndex as 12.5. Dropping the
            // leading minus from the digit string therefore keeps the units aligned.
            if (DataInput < 0)
            {
                Result = "负";
                PureNumberStr = PureNumberStr.Remove(0, 1);
            }

            // Digits are read left to right while i counts down, so the digit i places from the
            // right gets Unit[i-1+FixIndex]. For 12.5 the digits 125 get 拾, 元 and 角, giving
            // 壹拾贰元伍角. With 18 units and FixIndex 2, a whole number can have up to 16 digits.
            for (int i = PureNumberStr.Length; i > 0; i--)
            {
                Result += UpperCase[System.Convert.ToInt16(PureNumberStr[PureNumberStr.Length - i].ToString())];
                Result += Unit[i - 1 + FixIndex];
            }
            // With DisplayZero true, every digit keeps its unit: 100 gives 壹佰零拾零元.
            if (DisplayZero)
            {
                return Result;
            }

            //去掉多余的零
            Result = Result.Replace("零仟", "零");
            Result = Result.Replace("零佰", "零");
            Result = Result.Replace("零拾", "零");

            // The order matters. Units after zeros are stripped first, which leaves plain runs of
            // zeros. Four-zero runs are then removed together with an empty 万, 亿 or 兆 group, and
            // only after that are shorter runs merged. Example 100: 壹佰零拾零元 becomes 壹佰零零元, then
            // 壹佰零元, then 壹佰元.
            Result = Result.Replace("零零零零元", "元");
            Result = Result.Replace("零零零零万", "");
            Result = Result.Replace("零零零零亿", "");
            Result = Result.Replace("零零零零兆", "");
            
            Result = Result.Replace("零零零", "零");
            Result = Result.Replace("零零", "零");
            Result = Result.Replace("零元", "元");
            Result = Result.Replace("零万", "万");
            Result = Result.Replace("零亿", "亿");
            Result = Result.Replace("零兆", "兆");
            // Example 0.5: the digits 05 give 零元伍角, the 零元 rule leaves 元伍角, and this step leaves
            // 伍角.
            if (Result.StartsWith("元"))
            {
                Result = Result.Remove(0,1);
            }//防止以元開頭
            return Result;
        }

        
        /// <summary>
        /// 保留小数位
        /// </summary>
        public static decimal To_四舍五入(decimal value,int i)
        {
            // Uses round-half-away-from-zero as the default mode.
            return To_四舍五入(value, i, "四舍五入");
        }
        public static decimal To_四舍五入(decimal value,int i, string mode)
        {
            // Only i from -1 to 2 sets a scale; any other i keeps scale 1 and rounds to a whole
            // number. Example i=2 with 1.235: 123.5 rounds to 124, then divides back to 1.24. For
            // i=-1, 125 scales to 12.5, rounds to 13 and returns 130.
            decimal xs = 1;
            if (i == 2) { xs = 100; }
            if (i == 1) { xs = 10; }
            if (i == 0) { xs = 1; }
            if (i == -1) { xs = (decimal)0.1; }

            decimal z = To_四舍五入(value*xs, mode);
            z = z / xs;
            return z;
        }

        /// <summary>
        /// 转换为整数
        /// </summary>
        public static decimal To_四舍五入(decimal value, string mode)
        {
            // Formatting with "0" and parsing back tests whether the value is already whole; such
            // values are returned unchanged. A value beyond int range makes int.Parse throw to the
            // caller.
            int num = int.Parse(value.ToString("0"));
            if (num == value) { return value; }

            // For negatives, 全入 moves away from zero and 全舍 toward zero, matching the positive
            // branch. Example -2.3: Ceiling -2 minus 1 gives -3, and Floor -3 plus 1 gives -2.
            if (value < 0)
            {
                switch (mode)
                {
                    case "四舍五入":
                        return System.Math.Round(value, MidpointRounding.AwayFromZero);
                    case "全入":
                        return Math.Ceiling(value) - 1;
                    case "全舍":
                        return Math.Floor(value) + 1;
                }

            }
            else
            {
                switch (mode)
                {
                    case "四舍五入":
                        return System.Math.Round(value, MidpointRounding.AwayFromZero);
                    case "全入":
                        return Math.Ceiling(value);
                    case "全舍":
                        return Math.Floor(value);
                }

            }

            // An unrecognised mode falls back to half-away-from-zero rounding.
            return System.Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 选中修改的记录行
        /// </summary>
        public static void SelectEditRow(DataGridView dgv, string PrimaryName, string PrimaryID)
        {
            int rowId;
            if (dgv.Rows.Count == 0)
                return;
            try
            {
                for (rowId = 0; rowId < dgv.Rows.Count; rowId++)
                {
                    // Only the first row whose key text equals PrimaryID is selected. If no
                    // earlier row matched, a row with a null key cell makes ToString throw, and
                    // the catch shows the missing-column message.
                    if (dgv.Rows[rowId].Cells[PrimaryName].Value.ToString() == PrimaryID)
                    {
                        dgv.Rows[rowId].Selected = true;
                        break;
                    }
                }
                // rowId equals Rows.Count when the loop ended without a match, and then nothing
                // else is done.
                if (rowId < dgv.Rows.Count && dgv.Rows[rowId].Selected)
                {
                    for (int i = 0; i < dgv.Columns.Count; i++)
                    {
                        if (dgv.Columns[i].Visible)
                        {
                            // The first visible column is used because a grid's current cell
                            // cannot be set to an invisible cell.
                            dgv.CurrentCell = dgv.Rows[rowId].Cells[i];
                            break;
                        }
                    }
                }

            }
            catch
            {
                MessageBox.Show("请检查DataGridView中是否存在列名为" + PrimaryName + "的列", "代码错误警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Selects the row whose key converts to the largest integer above 0, with the first such
        /// row winning ties. If no key is above 0, row 0 is chosen. Convert.ToInt32 gives 0 for a
        /// null cell, but non-numeric key text throws and reaches the catch.
        /// </summary>
        public static void SelectAddRow(DataGridView dgv, string PrimaryName)
        {
            int max = 0;
            int rowId = 0;
            if (dgv.Rows.Count == 0)
                return;
            try
            {
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if (System.Convert.ToInt32(dgv.Rows[i].Cells[PrimaryName].Value) > max)
                    {
                        max = System.Convert.ToInt32(dgv.Rows[i].Cells[PrimaryName].Value);
                        rowId = i;
                    }
                }
                dgv.Rows[rowId].Selected = true;
                for (int i = 0; i < dgv.Columns.Count; i++)
                {
                    if (dgv.Columns[i].Visible)
                    {
                        dgv.CurrentCell = dgv.Rows[rowId].Cells[i];
                        break;
                    }
                }
            }
            catch
            {
                MessageBox.Show("请检查DataGridView中是否存在列名为" + PrimaryName + "的列", "代码错误警告", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //转换为人民币大写金额
        public  static string ToChineseMoney(decimal DataInput)
        {
            // Same as the two-argument form with DisplayZero false, so redundant zeros are
            // collapsed.
            return ToChineseMoney(DataInput, false);
        }

        public static void SwapValue(ref string val1, ref string val2)
        {
            string strSwap = val2;
            val2 = val1;
            val1 = strSwap;
        }

        public static void SwapValue(ref int val1, ref int val2)
        {
            int intSwap = val2;
            val2 = val1;
            val1 = intSwap;
        }

        public static void SwapValue(ref long val1, ref long val2)
        {
            long lSwap = val2;
            val2 = val1;
            val1 = lSwap;
        }

        public static void SwapValue(ref double val1, ref double val2)
        {
            double dSwap = val2;
            val2 = val1;
            val1 = dSwap;
        }

       
        /// <summary>
        /// 右侧截取
        /// </summary>
        /// <param name="strSource">原数据</param>
        /// <param name="iRight">截取的右侧字符数</param>
        /// <returns>返回结果</returns>
        public static string RightStr(string strSource, int iRight)
        {
            if (iRight >= strSource.Length)//如果截取的字符数大于原字符串长度，则直接返回原字符串
            {
                return strSource;
            }

            return strSource.Substring(strSource.Length - iRight);//截取右侧len个字符
        }

        public static string GetFormatedStr(string str1)
        {
            string strTmp = str1;

            //剥去非字母数字的字符
            for (int i = strTmp.Length - 1; i >= 0; i--)
            {
                if ( !Char.IsLetterOrDigit(strTmp[i]) )
                {
                    strTmp = strTmp.Remove(i, 1);
                }
            }

            return strTmp;
        }

        public static string GetMenuFormatedStr(string str1)
        {
            // Cuts at the first bracket of the matching kind, so "保存[S]" gives "保存" and "退出(X)"
            // gives "退出".
            if (str1.EndsWith("]"))
            {
                return str1.Substring(0, str1.IndexOf("["));
            }
            if (str1.EndsWith(")"))
            {
                return str1.Substring(0, str1.IndexOf("("));
            }
            return str1;
        }

        /// <summary>
        /// 根据变量名称修改变量的值
        /// </summary>
        /// <param name="ClassInstance">实例</param>
        /// <param name="ControlName">变量名</param>
        /// <param name="Value">新值</param>
        /// <returns>成功返回真，失败返回假</returns>
        public static bool SetItValue(object ClassInstance, string ControlName, object Value)
        {
            Type type = ClassInstance.GetType();
            // Looks up an instance field, public or not, by exact name on the runtime type.
            // Properties are not searched, and private fields declared on a base class are not
            // found.
            FieldInfo field = type.GetField(ControlName,
                BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance);
            if (field != null)
            {
                try
                {
                    // SetValue throws when Value does not fit the field's type; the catch turns
                    // that into false.
                    field.SetValue(ClassInstance,Value);
                    return true;//赋值成功
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// 根据变量名，取得变量中的值
        /// </summary>
        public static object GetItValue(object ClassInstance, string ControlName)
        {
            Type type = ClassInstance.GetType();
            FieldInfo field = type.GetField(ControlName,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                try
                {
                    // null is returned both for a missing field and for a field that holds null.
                    return field.GetValue(ClassInstance);
                }
                catch
                {
                }
            }
            return null;
        }

        public static string GetItString(object ClassInstance, string ControlName)
        {
            Type type = ClassInstance.GetType();
            FieldInfo field = type.GetField(ControlName,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                try
                {
                    // A field holding null makes ToString throw, which is caught and gives null,
                    // the same as a missing field.
                    return field.GetValue(ClassInstance).ToString();
                }
                catch
                {
                }
            }
            return null;
        }

        public static string getNum(string val)
        {
            string num = val.ToString();

            string Str_zh = "";
            string[] Nums_zh = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九", "零" };
            string[] Nums = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };

            // Each ASCII digit maps to its Chinese numeral and every other character is dropped.
            // No place words are added, so "a10.5" gives 一零五.
            for (int i = 0; i < num.Length; i++)
            {
                string temp = num.Substring(i, 1);
                for (int ix = 0; ix < Nums.Length; ix++)
                {
                    if (temp.Equals(Nums[ix]))
                    {
                        Str_zh += Nums_zh[ix];
                        break;
                    }

                }
            }
            return Str_zh;
        }

        /// <summary>
        /// 转换全角为半角
        /// </summary>
        public static string str_转换全角为半角(string source)
        {
            if (source == "") { return ""; }

            // Each input character yields exactly one output character, so a capacity fixed at the
            // input length is enough.
            StringBuilder output = new StringBuilder(source.Length, source.Length);
            for (int i = 0; i < source.Length; i++)
            {

                // Full-width forms U+FF01 to U+FF5D map to ASCII 0x21 to 0x7D by subtracting 65248
                // (0xFEE0). For example, full-width 1 (65297) becomes '1' (49), and the
                // ideographic space U+3000 becomes a plain space.
                if (source[i] >= (char)(65281) && source[i] <= (char)65373)
                    output.Append((char)(source[i] - (char)(65248)));
                else if (source[i] == (char)(12288))
                    output.Append(" ");
                else
                    output.Append(source[i]);
            }
            return output.ToString();
        }
        /// <summary>
        /// Counts calls to AutoConvertSql and is shared by every caller.
        /// </summary>
        public static int SqlExecuteCount = 0;//执行的次数
        public static string AutoConvertSql(string sql)
        {
            SqlExecuteCount++;
            // The Access chain runs only when isAccessDatabase is true and the type is "ACCESS".
            // Any other combination takes the second branch, whose function rewrites apply only
            // for "SQLITE".
            if (global_Set.isAccessDatabase && global_Set.str_单机数据库类型 == "ACCESS")
            {
                sql = sql.Replace("!=", "<>");
                // Example: IsNull(qty,0) becomes IIf(IsNull(qty),0,qty). The second argument may
                // contain no comma or parenthesis.
                string s = Regex.Replace(sql, @"(?is)IsNull\(([^,]+),([^(),]+)\)", "IIf(IsNull($1),$2,$1)");
                
                // CASE blocks are turned into nested IIf calls before substring is renamed to mid.
                sql = AccessSql_多个Case(s);
                sql = Regex.Replace(sql, "substring", "mid", RegexOptions.IgnoreCase);
            }
            else
            {
                //SQLite 支持的日期时间字符串格式，例如：
                //YYYY-MM-DD HH:MM:SS.SSS
                //YYYY-MM-DD HH:MM:SS
                //YYYY-MM-DD HH:MM
                //YYYY-MM-DD
                //YYYYMMDD HHMMSS.SSS
                //YYYYMMDD HHMMSS
                //YYYYMMDD HHMM
                //YYYYMMDD

                //把#时间#转换成'时间' sqlLite的时间，是以字符串来表示的
                sql = Regex.Replace(sql, @"#(\s{0,}\d+-\d+-\d+(\s\s{0,})?\s{0,})#", @"#$1 00:00:00#");
                // Together with the previous line, a #Y-M-D# literal without a time first gets "
                // 00:00:00" appended. Any #Y-M-D h:m:s# literal then becomes a quoted string
                // '...', the form SQLite compares as text.
                sql = Regex.Replace(sql, @"#(\s{0,}\d+-\d+-\d+(\s\s{0,}\d+:\d+:\d+)?\s{0,})#", @"'$1'");


                
                //======= sqlLite 函数 =================
                sql = SqlLite_去掉str函数(sql);//这个要在最前面操作，
                // The str() removal above runs on every non-Access path. The IfNull, TOP,
                // date-part and substr rewrites run only for "SQLITE".
                if (global_Set.str_单机数据库类型 == "SQLITE") { sql = SqlLite_函数转换by_sql(sql); }
                

            }
            // Markers the TOP rewrite did not consume, for example on the Access path, become a
            // space.
            sql = sql.Replace("[limit]", " ");//去掉剩余的[limit]标记
            return sql;
        }
        #region ======= 名字空间为 ____AccessCtrl 下的函数：修改成Access数据库兼容函数 ==============
        /// <summary>
        /// Unlike AutoConvertSql, this turns quoted 'Y-M-D[ h:m:s]' literals into #...# form and
        /// leaves != and the call counter alone.
        /// </summary>
        public static string AccessSql(string sql)
        {
            if (global_Set.str_单机数据库类型 != "ACCESS") { return sql; }
           
            string s = Regex.Replace(sql, @"'(\s{0,}\d+-\d+-\d+(\s\s{0,}\d+:\d+:\d+)?\s{0,})'", "#$1#");
            s = Regex.Replace(s, @"(?is)IsNull\(([^,]+),([^(),]+)\)", "IIf(IsNull($1), $2, $1)");
            s = Regex.Replace(s, "substring", "mid", RegexOptions.IgnoreCase);
            return AccessSql_多个Case(s);
        }

        private static string AccessSql_多个Case(string s)
        {
            // Only "CASE" followed by a space is found, case-insensitively, via ToUpper. The text
            // from the last one onward is converted, and the call repeats on the result. An outer
            // CASE is therefore processed after its inner CASE has already become IIf text.
            int i_case = s.ToUpper().LastIndexOf("CASE ");
            if (i_case < 0) { return s; }
            string s1 = s.Substring(0, i_case);
            string s2 = s.Substring(i_case);

            return AccessSql_多个Case(s1 + AccessSql_Case(s2));
        }

        private static string AccessSql_Case(string s)
        {
            // A WHEN value and a THEN or ELSE result must each be a single token with no spaces.
            // Example: CASE x WHEN 1 THEN 'a' WHEN 2 THEN 'b' ELSE 'c' END becomes IIf(x=1, 'a',
            // IIf(x=2, 'b', 'c')).
            Regex reg = new Regex(@"(?i)\s*((?<var>When)\s*(?<val>\S+)\s*Then\s*(?<opt>\S+)|(?<var>Case)\s*(?<varr>\S*)(?=\s*When)|(?<var>Else)\s*(?<opt>\S+)|(?<var>End))\s*");

            // varr holds the operand of a simple CASE. count is the number of IIf( opened, flag
            // records that an ELSE was seen, and done marks that END was reached.
            string varr = string.Empty;
            int count = 0;
            bool flag = false;
            bool done = false;
            string s_转换后SQL = reg.Replace(s,
                            (m) =>
                            {
                                // Only this CASE, up to its END, is converted. What follows its
                                // END, such as an outer CASE's WHEN, ELSE and END or a name like
                                // WeekEnd, is left as it is.
                                if (done) return m.Value;
                                switch (m.Groups["var"].Value.ToLower())
                                {
                                    case "case":
                                        varr = m.Groups["varr"].Value;
                                        // A simple CASE x opens IIf(x= so that each WHEN value
                                        // becomes an equality test. A searched CASE keeps the WHEN
                                        // condition as it is.
                                        return "IIf(" + ((varr == "") ? "" : varr + "=");
                                    case "when":
                                        // The first WHEN fills the IIf opened by CASE. Each later
                                        // WHEN nests a new IIf in the false branch, so count
                                        // matches the number of parentheses to close.
                                        if (count != 0)
                                        {
                                            count++;
                                            return ", IIf(" + ((varr == "") ? "" : varr + "=") + m.Groups["val"].Value + ", " + m.Groups["opt"].Value;
                                        }
                                        count++;
                                        return m.Groups["val"].Value + ", " + m.Groups["opt"].Value;
                                    case "else":
                                        flag = true;
                                        return ", " + m.Groups["opt"].Value;
                                    // On END, a missing ELSE becomes null. Example: CASE WHEN a>1
                                    // THEN 1 END gives IIf(a>1, 1, null).
                                    default:
                                        done = true;
                                        if (!flag)
                                            return ", null" + new string(')', count);
                                        return new string(')', count);
                              }
                           });
            return s_转换后SQL;
        }
        #endregion
   

        private static string SqlLite_函数转换by_sql(string sql)
        {
            // Every IsNull, in any letter case, becomes IfNull.
            sql = Regex.Replace(sql, @"IsNull", "IfNull", RegexOptions.IgnoreCase);// %%SQLITE
            
            sql = SqlLite_top_to_limit(sql);
            sql = SqlLite_年月日函数转换(sql);
            sql = Left_to_substr(sql);
            sql = Regex.Replace(sql, "substring", "substr", RegexOptions.IgnoreCase);



            return sql;
        }

        #region======== ==->top关键字转换limit ==============
        private static string SqlLite_top_to_limit(string str_Old)
        {
            str_Old = Replace_Top_to_limit_by_Location(str_Old);
            // TOPs paired with a [limit] marker are handled first. A TOP inside a parenthesised
            // subquery is then handled by CorrectString.
            return Regex.Replace(str_Old, @"\([^\)]*(top\s+\d+)+[^\)]*\)+", new MatchEvaluator(CorrectString), RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        //top分类转换到limit
        private static string Replace_Top_to_limit_by_Location(string str_Old)
        {
            // Each pass removes "top N" before the first marker, turns that marker into "limit N
            // ", and recurses for the next marker. Example: "select top 5 * from t [limit]" ends
            // as "select  * from t limit 5 ".
            if (str_Old.Contains("[limit]"))
            {
                int index = str_Old.IndexOf("[limit]");
                string num_limit_修改位置前 = Regex.Match(str_Old.Substring(0, index), @"(?<=\btop\s+)\d+(?=\s)", RegexOptions.IgnoreCase).Value;
                str_Old = Regex.Replace(str_Old.Substring(0, index),"top " + num_limit_修改位置前, "", RegexOptions.IgnoreCase) + str_Old.Substring(index, str_Old.Length - index);
                
                index = str_Old.IndexOf("[limit]");
                string str_前段语句 = str_Old.Substring(0, index + 7);
                string str_后段语句 = str_Old.Substring(index + 7, str_Old.Length - index - 7);
                str_Old = str_前段语句.Replace("[limit]", "limit " + num_limit_修改位置前 + " ") + str_后段语句;

                return Replace_Top_to_limit_by_Location(str_Old);
            }
            else
            {
                return str_Old;
            }
        }

        //top放在子集中的转换
        private static string CorrectString(Match match)
        {
            string value = match.Value;            
            // N is taken from "(select top N". " limit N" goes before the closing parenthesis and
            // "top N" is removed. Example: (select top 1 id from t) becomes (select  id from t
            // limit 1).
            string num_limit = Regex.Match(value, @"(?<=\(select\s+top\s+)\d+(?=\s+)", RegexOptions.IgnoreCase).Value;
            value = Regex.Replace(value, @"(?<=\([^\)]*(top\s+\d+)+[^\)]*)\)", " limit " + num_limit + ")", RegexOptions.IgnoreCase);
            value = Regex.Replace(value, @"(?<=\(select\s+)top\s+\d+", "", RegexOptions.IgnoreCase);
            return value;
        }

        #endregion

        private static string SqlLite_年月日函数转换(string s)
        {
            // strftime returns text with leading zeros, such as 05 for the fifth month, instead of
            // a number.
            s = Regex.Replace(s, @"Year\(", "strftime('%Y',", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"Month\(", "strftime('%m',", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"day\(", "strftime('%d',", RegexOptions.IgnoreCase);
            return s;
        }

        //left() --> substr(字符串, 起始值，结果长度)
        private static string Left_to_substr(string s)
        {
            // The length must be a single digit. Example: left(code,3) becomes substr(code,1,3).
            string str_转换后 = Regex.Replace(s, @"left\(\s{0,}(.+),+\d\)", new MatchEvaluator(Left_to_substr_once), RegexOptions.IgnoreCase | RegexOptions.Compiled);

            return str_转换后;
        }

        private static string Left_to_substr_once(Match match)
        {
            string value = match.Value;
            value = Regex.Replace(value, @"left", "substr", RegexOptions.IgnoreCase);
            // Every comma in the match gets ",1," inserted, since substr in SQLite counts from 1.
            value = Regex.Replace(value, @",", ",1,");
            return value;
        }

        #region=========== sqlite = 的操作，str函数未提，字符类型传参 提供长度 可以去掉 ========

        /// <summary>
        /// sqlite= 的操作，str函数未提，去掉str函数只保留其参数
        /// </summary>
        private static string SqlLite_去掉str函数(string s)
        {
            // Runs before SqlLite_函数转换by_sql because that step produces substr( calls, which this
            // pattern would also match. Example: str(qty) becomes qty.
            return Regex.Replace(s, @"str\(\s{0,}(.*?)\s{0,}\)", new MatchEvaluator(SqlLite_去掉str函数_Once), RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }


        private static string SqlLite_去掉str函数_Once(Match match)
        {
            string str_匹配的函数 = match.Value;

            // Keeps the text between the first ( and the next ), spaces included, so str( a )
            // gives " a ".
            Regex reg = new Regex(@"\(([^)]*)\)");
            Match m = reg.Match(str_匹配的函数);
            if (m.Success)
            {
                return m.Result("$1");
            }
            else
            {
                return "";
            }
        }
        #endregion         
    }

}
