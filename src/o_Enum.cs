/*
 * Turns an enum type into value and name pairs for ComboBox binding. biz_Enum.QueryAll builds an
 * os_Enum whose objs array holds one o_Enum per enum value, each carrying the integer value and
 * member name. DataBindings gives that array to a ComboBox, showing the name and using the number
 * as the value, then selects the first item. Other helpers count an enum's values and parse a name
 * back to a member.
 */
using System;
using System.Windows.Forms;

namespace service_Manage
{

    /// <summary>
    /// 对象类型，枚举类
    /// </summary>
    public class o_Enum
    {
        public int _SelectedValue = 0;

        /// <summary>
        /// Binding reads this property, named by ValueMember, not the underscore field.
        /// </summary>
        public int SelectedValue
        {
            get { return _SelectedValue; }
            set { _SelectedValue = value; }
        }

        public string _DisplayMember = "";

        public string DisplayMember
        {
            get { return _DisplayMember; }
            set { _DisplayMember = value; }
        }

        public o_Enum()
        {

        }

        public o_Enum(int value, string display)
        {
            this._SelectedValue = value;
            this._DisplayMember = display;
        }
    }


    public class os_Enum
    {
        public o_Enum[] objs = null;
        public bool isValid = false;

        public os_Enum()
        {
            this.isValid = false;
        }
    }

    public class biz_Enum
    {
        /// <summary>
        /// 查询所有，用于窗体绑定
        /// </summary>
        public static os_Enum QueryAll(Type myType)
        {
            int n = Enum.GetValues(myType).Length;
            os_Enum os = null;
            // An enum with no members gives null instead of an empty os_Enum, and DataBindings
            // then clears the ComboBox's data source.
            if (n > 0)
            {
                os = new os_Enum();
                os.objs = new o_Enum[n];
                // Enum.GetValues orders values by unsigned magnitude, not declaration order, so
                // that is the order items appear in.
                for (int i = 0; i < Enum.GetValues(myType).Length; i++)
                {
                    string str = Enum.GetValues(myType).GetValue(i).ToString();
                    // The value stored is the enum's numeric value, so SelectedValue casts back
                    // to the member: for enum_日期条件, 最近7天 gets 1.
                    os.objs[i] = new o_Enum(Convert.ToInt32(Enum.GetValues(myType).GetValue(i)), str);
                }
            }


            return os;

        }

        /// <summary>
        /// 查询枚举类型的数量
        /// </summary>
        public static int GetCount(Type myType)
        {
            return Enum.GetValues(myType).Length;
        }

        /// <summary>
        /// 得到对象类型
        /// </summary>
        public static object GetType(Type myType, string str_Type)
        {
            object obj = null;
            try
            {
                // Enum.Parse here is case-sensitive and also accepts numeric text, so "1" for
                // enum_日期条件 gives 最近7天. An unknown name is caught and gives null.
                obj = Enum.Parse(myType, str_Type);
            }
            catch (Exception)
            {

            }

            return obj;
        }



        /// <summary>
        /// 为控件绑定数据源
        /// </summary>
        public static void DataBindings(Object obj, Type myType)
        {
            string szType = obj.GetType().Name;

            // Only a control whose runtime type name is exactly ComboBox is bound; any other
            // control is left unchanged.
            if (szType == "ComboBox")
            {
                os_Enum objs_Enum = biz_Enum.QueryAll(myType);
                // A non-null result has at least one item, so selecting index 0 always finds an
                // entry.
                if (objs_Enum != null)
                {
                    ((ComboBox)obj).DataSource = objs_Enum.objs;

                    ((ComboBox)obj).DisplayMember = "DisplayMember";
                    ((ComboBox)obj).ValueMember = "SelectedValue";
                    ((ComboBox)obj).SelectedIndex = 0;
                }
                else
                {
                    ((ComboBox)obj).DataSource = null;
                }

            }
        }
    }
}
