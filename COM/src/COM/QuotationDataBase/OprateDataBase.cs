/*
 * Forwards database, table and record operations to one backend held in a static field, so every
 * OprateDataBase object and the static Instance property share it. The static constructor installs
 * a LiteDbDataStore default before first use; constructing an OprateDataBase with another backend
 * replaces it for all callers, and the last one constructed wins.
 */
using System.Collections.Generic;
using DataCache;

namespace COM.QuotationDataBase
{
    public class OprateDataBase
    {
        /// <summary>
        /// Each method reads this at call time, so a later replacement also redirects calls made
        /// afterward through older objects.
        /// </summary>
        static IOprateDataBase instance;

        public static IOprateDataBase Instance { get => instance; }
        public OprateDataBase(IOprateDataBase opratedatabase)
        {
            // Overwrites the shared backend rather than keeping a per-object one.
            instance = opratedatabase;
        }

        static OprateDataBase()
        {
            // Runs once before the type is first used, so Instance is set even if no object is
            // ever constructed.
            instance = new LiteDbDataStore();
        }

        #region 空间设置库表操作
        public  void AddDateBase(string basename)
        {
            instance.AddDateBase(basename);
        }

        public  void AddTable<T>(string tableName, string baseName)
        {
            instance.AddTable<T>(tableName, baseName);
        }

        public  void DeleteDateBase(string baseName)
        {
            instance.DeleteDateBase(baseName);
        }

        public void DeleteTable(string baseName, string tableName)
        {
            instance.DeleteTable(baseName, tableName);
        }
        #endregion

        #region 空间数据操作
        public  void InsertDataToTable<T>(T tarObject, string basename, string tablename)
        {
            instance.InsertDataToTable<T>(tarObject, basename, tablename);
        }

        public  void InsertDataToTable<T>(List<T> list, string basename, string tablename)
        {
            instance.InsertDataToTable<T>(list, basename, tablename);
        }

        public  List<T> FindByTable<T>(string basename, string tablename)
        {
            return instance.FindByTable<T>(basename, tablename);
        }

        public  void DeleteData<T, V>(string propertyName, string baseName, string tableName, V value)
        {
            instance.DeleteData<T, V>(propertyName, baseName, tableName, value);
        }

        public  void DeleteLastData<T>(string baseName, string tableName)
        {
            instance.DeleteLastData<T>(baseName, tableName);
        }

        public void ResetDataToTable<T>(List<T> list, string basename, string tablename)
        {
            instance.ResetDataToTable<T>(list, basename, tablename);
        }

        public  void ReloadTable<T>(List<T> list, string baseName, string tableName)
        { 
            // T is inferred from the list's element type, which matches the other pass-through
            // calls.
            instance.ReloadTable(list, baseName, tableName);
        }
        #endregion

    }
}
