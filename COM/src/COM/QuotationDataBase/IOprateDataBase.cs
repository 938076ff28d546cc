using System.Collections.Generic;

namespace COM.QuotationDataBase
{
    /// <summary>
    /// 操作数据库的方法
    /// </summary>
    public interface IOprateDataBase
    {
        /// <summary>
        /// 添加数据库
        /// </summary>
        /// <param name="basename">数据库名字</param>
        void AddDateBase(string basename);
        /// <summary>
        /// 添加表格
        /// </summary>
        /// <typeparam name="T">添加的表信息类型</typeparam>
        /// <param name="tableName">表格名字</param>
        /// <param name="baseName">箱套名字</param>
        void AddTable<T>(string tableName, string baseName);
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="baseName">箱套名字</param>
        void DeleteDateBase(string baseName);
        /// <summary>
        /// 删除某个表
        /// </summary>
        /// <param name="baseName">箱套名字</param>
        /// <param name="tableName">需要删除表格名字</param>
        void DeleteTable(string baseName, string tableName);
        /// <summary>
        /// 往表格添加数据
        /// </summary>
        /// <typeparam name="T">添加的数据类型</typeparam>
        /// <param name="tarObject">添加的目标数据</param>
        /// <param name="basename">箱套的名字</param>
        /// <param name="tablename">表格的名字</param>
        void InsertDataToTable<T>(T tarObject, string basename, string tablename);
        /// <summary>
        /// 往表格添加数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="list">需要添加的数据列表</param>
        /// <param name="basename">箱套名字</param>
        /// <param name="tablename">表格名字</param>
        void InsertDataToTable<T>(List<T> list, string basename, string tablename);
        /// <summary>
        /// 通过表格加载数据
        /// </summary>
        /// <returns>加载到的数据列表</returns>
        List<T> FindByTable<T>(string basename, string tablename);
        /// <summary>
        /// 删除某一个数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <typeparam name="V">属性类型</typeparam>
        /// <param name="propertyName">属性名字</param>
        /// <param name="baseName">箱套名字</param>
        /// <param name="tableName">表格名字</param>
        /// <param name="value">删除的目标数据</param>
        void DeleteData<T,V>(string propertyName, string baseName, string tableName,V value);
        /// <summary>
        /// 删除最后一个数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="baseName">箱套名字</param>
        /// <param name="tableName">表格名字</param>
        void DeleteLastData<T>(string baseName, string tableName) ;
        /// <summary>
        /// 重置该表格所有数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="list">数据列表</param>
        /// <param name="basename">箱套名字</param>
        /// <param name="tablename">表格名字</param>
        void ResetDataToTable<T>(List<T> list, string basename, string tablename) ;
        /// <summary>
        /// 重新加载表的数据
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="list">数据列表</param>
        /// <param name="baseName">箱套名字</param>
        /// <param name="tableName">表格名字</param>
        void ReloadTable<T>(List<T> list, string baseName, string tableName);

    }
}
