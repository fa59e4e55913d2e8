/*
 * Two enums: one classifies the outcome of a SQL run, and the other picks a period of 7, 15 or 30
 * days or everything.
 */
using System.Windows.Forms;

namespace service_Manage
{
    public enum SqlLogType
    {
        Error = 0,
        OK_Edit = 1,// 成功修改
        OK_Edit_0_Line = 2,//成功修改：0条修改，不需要修改
        OK_Query = 3
    }

    public enum enum_日期条件
    {
        最近7天 = 1,
        最近15天 = 2,
        最近30天 = 3,
        全部 = 4,
    }

}
