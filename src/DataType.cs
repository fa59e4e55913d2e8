using System;
using System.Windows.Forms;


namespace service_Manage
{
    /// <summary>
    /// 数据类型安全转换
    /// </summary>
    public class DataType
    {
        #region======= object 数值转数值符串或整数 object strToInt ==========
        /// <summary>
        /// object 数值转数值符串
        /// </summary>
        public static decimal decimal_from_obj(object obj1)
        {
            if (obj1 == null) { return 0; }
            string szType = obj1.GetType().ToString();
            // DBNull is detected by its type name. Its text is empty, which decimal.Parse would
            // reject anyway, so either path gives 0.
            if (szType == "System.DBNull") { return 0; }
            try
            {
                // decimal.Parse uses the current culture and allows a sign and group separators
                // but no exponent. A boxed double whose text is 1E-05 therefore gives 0.
                return decimal.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// object 转int号
        /// </summary>
        public static int int_from_obj(object obj1)
        {
            if (obj1 == null) { return 0; }
            string szType = obj1.GetType().ToString();
            if (szType == "System.DBNull") { return 0; }
            try
            {
                // A value with a fraction, such as 3.5 from a decimal cell, fails int.Parse and
                // gives 0, not 3.
                return int.Parse(obj1.ToString());
            }
            catch
            {
                return 0;
            }
        }
        #endregion

        #region =============== object 格式化数值 object decimal_format ==============
        /// <summary>
        /// object 转是字符串
        /// </summary>
        public static string string_from_obj(object obj1)
        {
            // No DBNull check is needed here because DBNull's text is already "".
            if (obj1 == null) { return ""; }
            try
            {
                return obj1.ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 转为货币型
        /// </summary>
        public static string decimal_format(object obj1, string strFormat)
        {
            if (obj1 == null) { return ""; }
            try
            {
                // Example: 1234.5 with "0.00" gives "1234.50". DBNull, with its empty text, fails
                // the parse and gives "".
                decimal d = decimal.Parse(obj1.ToString());
                return d.ToString(strFormat);
            }
            catch
            {
                return "";
            }

        }
        #endregion
        #region============== 各种转double,int,string,DateTime类型 string 转 decimal,string 转 int =========
        /// <summary>
        /// 将数据安全地转换为Double类型
        /// </summary>
        /// <param name="strSource">要转换的字符串</param>
        /// <returns>转换后的double类型结果</returns>
        public static double strToDouble(string strSource)
        {

            // The empty string returns at once. Null or bad text fails in the catch and keeps 0.
            if (strSource == "") { return 0; }
            double dResult = 0;
            try
            {
                dResult = double.Parse(strSource);
            }
            catch
            {
            }

            return dResult;
        }

        /// <summary>
        /// 将数据安全地转换为Int类型
        /// </summary>
        /// <param name="strSource">要转换的字符串</param>
        /// <returns>转换后的int类型结果</returns>
        public static int strToInt(string strSource)
        {
            if (strSource == "") { return 0; }
            int iResult = 0;
            try
            {
                // An out-of-range value such as "3000000000" also lands in the catch and returns
                // 0.
                iResult = int.Parse(strSource);
            }
            catch
            {
            }

            return iResult;
        }

        /// <summary>
        /// 将数据安全地转换为Long类型
        /// </summary>
        /// <param name="strSource">要转换的字符串</param>
        /// <returns>转换后的Long类型结果</returns>
        public static long strToLong(string strSource)
        {
            if (strSource == "") { return 0; }
            long lResult = 0;
            try
            {
                lResult = long.Parse(strSource);
            }
            catch
            {
            }

            return lResult;
        }


        /// <summary>
        /// 将字符串转换为decimal类型
        /// </summary>
        /// <param name="strSource">要转换为decimal类型的字符串</param>
        public static decimal strToDecimal(string strSource)
        {
            if (strSource == "") { return 0; }
            decimal decimal_Result = 0;
            try
            {
                decimal_Result = decimal.Parse(strSource);
            }
            catch
            {
            }

            return decimal_Result;
        }

         /// <summary>
        /// 将字符串转换为指定格式，带货币格式化操作。
        /// </summary>
        /// <param name="sDecimal">要转换的数值字符串</param>
        /// <param name="sFormat">格式化字符串</param>
        /// <remarks>方便在单元格中显示为货币样式</remarks>
         public static string decimalFormat(string sDecimal,string sFormat)
        {
            // Unlike strToDecimal, bad text gives "" rather than a formatted zero.
            if (sDecimal == "") { return ""; }
            decimal d = 0;
            try
            {
                d = decimal.Parse(sDecimal);
            }
            catch
            {
                return "";
            }

            return d.ToString(sFormat);
        }


        #endregion
        #region ============ 各种类型转double,int,string ==================
        /// <summary>
        /// 各种类型转double 
        /// </summary>
        /// <param name="obj1">输入的类型</param>
        /// <param name="dateFormat">当为日期时间型时，转为字符串的格式</param>
        public static double ToDouble(object obj1,string dateFormat)
        {
            if (obj1 == null) { return 0; }
            string szType = obj1.GetType().Name;
            // Matching is on the exact short type name, so a TextBox subclass with another name
            // falls through to 0.
            if (szType == "TextBox") { return strToDouble(((TextBox)obj1).Text.Trim()); }
            if (szType == "ComboBox" || szType == "MyComboBox")
            {
                double d;
                try
                {
                    // With nothing selected, SelectedValue is null; ToString then throws and 0 is
                    // returned.
                    d = strToDouble(((ComboBox)obj1).SelectedValue.ToString());
                }
                catch
                {
                    return 0;
                }
                return d;
            }
            if (szType == "DateTimePicker")
            {
                // The date becomes digits through dateFormat; with yyyyMMdd this is an eight-digit
                // number.
                return strToDouble(((DateTimePicker)obj1).Value.ToString(dateFormat));
            }
            return 0;
        }
        public static double ToDouble(object obj1)
        {
            if (obj1 == null) { return 0; }
            return ToDouble(obj1,"yyyyMMdd");
        }
        /// <summary>
        /// 各种类型转整数
        /// </summary>
        /// <param name="obj1">输入的类型</param>
        /// <param name="dateFormat">当为日期时间型时，转为字符串的格式</param>
        public static int ToInt(object obj1, string dateFormat)
        {
            if (obj1 == null) { return 0; }
            string szType = obj1.GetType().Name;
            if (szType == "TextBox") { return strToInt(((TextBox)obj1).Text.Trim()); }
            if (szType == "ComboBox" || szType == "MyComboBox")
            {
                int i;
                try
                {
                    i = strToInt(((ComboBox)obj1).SelectedValue.ToString());
                }
                catch
                {
                    return 0;
                }
                return i;
            }
            if (szType == "DateTimePicker")
            {
                // A dateFormat yielding more digits than an int holds, such as yyyyMMddHHmmss,
                // gives 0 through strToInt.
                return strToInt(((DateTimePicker)obj1).Value.ToString(dateFormat));
            }
            return 0;

        }
        public static int ToInt(object obj1)
        {
            if (obj1 == null) { return 0; }
            return ToInt(obj1,"yyyyMMdd");
        }

        public static string ToStr(object obj1)
        {
            if (obj1 == null) { return ""; }
            return obj1.ToString();
        }



        #endregion
        #region============= 转换为DateTime==============
        public static DateTime strToDatetime(string strSouce)
        {
            try
            {
                return DateTime.Parse(strSouce);
            }
            catch
            {
                // Null or unparsable text returns DateTime.MinValue. Parsing follows the current
                // culture.
                return DateTime.MinValue;
            }
        }
        #endregion



    }
}
