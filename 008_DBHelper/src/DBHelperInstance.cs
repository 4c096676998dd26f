/*
 * Keeps one process-wide helper in a static wrapper. GetInstanceDBHelper creates the wrapper and,
 * on first use, the helper for the requested back end, and it can pass a connection string on to
 * Init. The first back end chosen stays until ClearInstance drops both the wrapper and its helper,
 * so a later call with another DataType still returns the earlier helper.
 */
using System;

namespace DBHelper
{
    public class DBHelperInstance
    {
        private DBHelper dbhelper;
        private static DBHelperInstance instance;
        private static DBHelperInstance GetInstance(DataType datatype)
        {
            if (instance == null)
                instance = new DBHelperInstance();
            if (instance.dbhelper == null)
            {
                switch (datatype)
                {
                    case DataType.UnKnow:
                        break;
                    case DataType.SqlServer:
                        instance.dbhelper = new SqlServerHelper().GetInstance();
                        break;
                    case DataType.SqlLite:
                        instance.dbhelper = new SqliteHelper().GetInstance();
                        break;
                    case DataType.Oracle:
                        break;
                    case DataType.Access:
                        break;
                }
                if (instance.dbhelper != null)
                    instance.dbhelper.instance = instance.dbhelper.GetInstance();
            }
            return instance;
        }

        public static DBHelper GetInstanceDBHelper(DataType datatype, string connstr = null)
        {
            GetInstance(datatype);
            if (!string.IsNullOrEmpty(connstr) && instance.dbhelper != null)
                Init(connstr);
            return instance.dbhelper;
        }
        /// <summary>
        /// SqliteHelper takes this string as a database file path, while SqlServerHelper takes it
        /// as a full connection string.
        /// </summary>
        public static void Init(string connstr)
        {
            if (instance == null)
                throw new NullReferenceException("请先调用GetInstanceDBHelper函数。");
            instance.dbhelper.Init(connstr);
        }
        public static void ClearInstance()
        {
            if (instance != null)
            {
                instance.dbhelper = null;
                instance = null;
            }
        }
    }
}
