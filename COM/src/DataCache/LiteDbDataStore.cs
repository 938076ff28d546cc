/*
 * Stores generic record lists in LiteDB files, one file per database name, under the configured
 * local folder. Every public method opens its own LiteDatabase on a path from GetDataBasePath or
 * GetDataBasePath_up, does its work and disposes it, so no connection is kept between calls.
 * Writers use GetDataBasePath, which can create the file. Deleters and readers use
 * GetDataBasePath_up, which gives an empty string for a missing file, so they stop without
 * creating one. Most methods catch exceptions and log them through UcfContext.LogError instead of
 * throwing.
 */
using HSUCF.Cache;
using LiteDB;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Linq;
using HSUCF.WPF.Core;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using COM.QuotationDataBase;

namespace DataCache
{
    /// <summary>
    /// Holds no fields, so instances share nothing but the files on disk that the paths point to.
    /// </summary>
    class LiteDbDataStore : IOprateDataBase
    {
        #region bsonDB操作

        #region 创建数据库文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDataBasePath(string _filename)
        {
            // Only BaseLocalPath is created here; the LiteDbLocalPath part is appended by plain
            // concatenation, so any separators must already be in the two config values.
            if (!Directory.Exists(Config_Build.BaseLocalPath))
            {
                Directory.CreateDirectory(Config_Build.BaseLocalPath);
            }

            // For example, _filename "Q1" gives BaseLocalPath + LiteDbLocalPath + "Q1.db".
            return Config_Build.BaseLocalPath + Config_Build.LiteDbLocalPath + _filename + ".db";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetDataBasePath_up(string _filename)
        {
            string path = Config_Build.BaseLocalPath + Config_Build.LiteDbLocalPath + _filename + ".db";
            // Returns an empty string when either the base folder or the file is missing; callers
            // treat empty as "no database yet" and return without touching disk.
            if (!Directory.Exists(Config_Build.BaseLocalPath))
            {
                return string.Empty;
            }

            if (!File.Exists(path))
            {
                return string.Empty;
            }

            return Config_Build.BaseLocalPath + Config_Build.LiteDbLocalPath + _filename + ".db";
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddDateBase(string _dataBaseName)
        {
            try
            {
                if (string.IsNullOrEmpty(_dataBaseName))
                {
                    return;
                }

                // Opening the LiteDatabase on the path is what creates the file if it is absent;
                // the empty using block just closes it again.
                using (LiteDatabase litedb = new LiteDatabase(GetDataBasePath(_dataBaseName)))
                {

                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddTable<T>(string _tableName, string _dataBaseName)
        {
            try
            {
                if (string.IsNullOrEmpty(_dataBaseName))
                {
                    return;
                }

                if (string.IsNullOrEmpty(_tableName))
                {
                    return;
                }

                using (var db = new LiteDatabase(GetDataBasePath(_dataBaseName)))
                {
                    // Only gets a collection handle inside the open database; no records are
                    // written.
                    var _dataTbale = db.GetCollection<T>(_tableName);
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DeleteFile(string fullFilePath)
        {
            try
            {
                // Returns true both when the file was deleted and when it was already absent, and
                // false on any exception.
                FileInfo destFile = new FileInfo(fullFilePath);
                ///如果要删除的文件不存在直接返回true  
                if (!destFile.Exists)
                    return true;
                ///修改文件属性为普通文件非只读  
                destFile.Attributes = FileAttributes.Normal;
                ///调用删除文件方法  
                destFile.Delete();
                return true;
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteDateBase(string _dataBaseName)
        {
            try
            {
                if (string.IsNullOrEmpty(_dataBaseName))
                {
                    return;
                }

                string _dbath = GetDataBasePath_up(_dataBaseName);

                if (string.IsNullOrEmpty(_dbath))
                {
                    return;
                }

                // The bool from DeleteFile is not checked, so a failed delete is neither logged
                // nor reported.
                DeleteFile(_dbath);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadTable<T>(List<T> _DataList, string _dataBaseName, string _tableName)
        {
            try
            {
                if (string.IsNullOrEmpty(_tableName))
                {
                    return;
                }

                string path = GetDataBasePath_up(_dataBaseName);

                // With no existing file, a null list means nothing to store, so no file is
                // created; otherwise the file is created and the list inserted.
                if (string.IsNullOrEmpty(path))
                {
                    if (_DataList == null)
                    {
                        return;
                    }

                    path = GetDataBasePath(_dataBaseName);

                    using (LiteDatabase _DB = new LiteDatabase(path))
                    {
                        if (_DB.BeginTrans())
                        {
                            var _dataTbale = _DB.GetCollection<T>(_tableName);
                            _dataTbale.Insert(_DataList);
                            _DB.Commit();
                        }
                    }
                }
                else
                {
                    using (LiteDatabase _DB = new LiteDatabase(path))
                    {
                        if (_DB.BeginTrans())
                        {
                            // Replaces the table: an existing collection is emptied, inside the
                            // transaction, before the new list is inserted.
                            if (_DB.CollectionExists(_tableName))
                            {
                                _DB.GetCollection(_tableName).DeleteAll();
                            }

                            // A null list returns here, before Commit is reached, so the
                            // emptying is rolled back.
                            if (_DataList == null)
                            {
                                return;
                            }

                            var _dataTbale = _DB.GetCollection<T>(_tableName);
                            _dataTbale.Insert(_DataList);
                            _DB.Commit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteTable(string _dataBaseName, string _tableName)
        {
            if (string.IsNullOrEmpty(_tableName))
            {
                return;
            }

            string path = GetDataBasePath_up(_dataBaseName);

            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            // Unlike the other methods, errors while opening the file are not caught here and
            // reach the caller; only the drop itself is wrapped.
            // The drop runs in a transaction of its own.
            using (var _DB = new LiteDatabase(path))
            {
                try
                {
                    if (_DB.CollectionExists(_tableName))
                    {
                        _DB.DropCollection(_tableName);
                    }
                }
                catch (Exception ex)
                {
                    UcfContext.LogError(ex.ToString());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteData<TItem, TValue>(string pkName, string _dataBaseName,
            string _tableName, TValue value)
        {
            try
            {
                if (string.IsNullOrEmpty(_tableName))
                {
                    return;
                }

                string path = GetDataBasePath_up(_dataBaseName);

                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                using (var _DB = new LiteDatabase(path))
                {
                    if (_DB.BeginTrans())
                    {
                        var _dataTbale = _DB.GetCollection<TItem>(_tableName);
                        // All records are loaded only to get a sample item whose runtime type
                        // supplies the property named pkName; an empty table deletes nothing.
                        var temoList = _dataTbale.FindAll().ToList();

                        if (temoList != null && temoList.Count > 0)
                        {
                            Type _itemType = temoList[0].GetType();
                            PropertyInfo _keyProperty = _itemType.GetProperty(pkName);
                            // Matches by boxed Equals, so the value's type must equal the
                            // property's type: an int property holding 5 does not match a long 5.
                            DeleteWhere<TItem>(_DB, _tableName, t => _keyProperty.GetValue(t, null).Equals(value));
                        }

                        _DB.Commit();
                    }
                }

            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteMatchingItems<TItem, TValue>(string pkName, string _dataBaseName,
            string _tableName, List<TValue> valueList)
        {
            try
            {
                if (string.IsNullOrEmpty(_tableName))
                {
                    return;
                }

                string path = GetDataBasePath_up(_dataBaseName);

                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                // Runs without a transaction, and each value in valueList gets its own Delete
                // call.
                using (var _DB = new LiteDatabase(path))
                {
                    var _dataTbale = _DB.GetCollection<TItem>(_tableName);
                    var temoList = _dataTbale.FindAll().ToList();

                    if (temoList != null && temoList.Count > 0)
                    {
                        Type _itemType = temoList[0].GetType();
                        PropertyInfo _keyProperty = _itemType.GetProperty(pkName);
                        // A null valueList throws here and is logged by the catch; this is reached
                        // only when the table has records.
                        foreach (var item in valueList)
                        {
                            DeleteWhere<TItem>(_DB, _tableName, t => _keyProperty.GetValue(t, null).Equals(item));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes the documents whose mapped item matches: the match runs in memory, on each
        /// document mapped back to TItem, and the documents go by their _id.
        /// </summary>
        private static void DeleteWhere<TItem>(LiteDatabase _DB, string _tableName, Func<TItem, bool> match)
        {
            var documents = _DB.GetCollection(_tableName);
            foreach (BsonDocument document in documents.FindAll().ToList())
            {
                if (match(_DB.Mapper.ToObject<TItem>(document)))
                {
                    documents.Delete(document["_id"]);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteLastData<T>(string _dataBaseName, string _tableName)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertDataToTable<T>(T _item, string _dataBaseName,
            string _tableName)
        {
            try
            {
                // A null item is skipped; otherwise GetDataBasePath may create the file and the
                // table on first insert.
                if (_item == null)
                {
                    return;
                }

                using (var _DB = new LiteDatabase(GetDataBasePath(_dataBaseName)))
                {
                    var _Table = _DB.GetCollection<T>(_tableName);
                    _Table.Insert(_item);
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertDataToTable<T>(List<T> _List, string _dataBaseName,
            string _tableName)
        {
            try
            {
                if (_List == null)
                {
                    return;
                }

                using (var _DB = new LiteDatabase(GetDataBasePath(_dataBaseName)))
                {
                    // The whole list is inserted inside one transaction committed after the
                    // insert.
                    if (_DB.BeginTrans())
                    {
                        var _Table = _DB.GetCollection<T>(_tableName);
                        _Table.Insert(_List);
                        _DB.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetDataToTable<T>(List<T> _List, string _dataBaseName, string _tableName)
        {
            try
            {
                // A null list returns before the drop, leaving an existing table as it was.
                if (_List == null)
                {
                    return;
                }

                using (var _DB = new LiteDatabase(GetDataBasePath(_dataBaseName)))
                {
                    // The drop and the insert are not in a transaction.
                    if (_DB.CollectionExists(_tableName))
                    {
                        _DB.DropCollection(_tableName);
                    }

                    var _Table = _DB.GetCollection<T>(_tableName);
                    _Table.Insert(_List);
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<T> FindByTable<T>(string _dataBaseName, string _tableName)
        {
            List<T> result;

            string path = GetDataBasePath_up(_dataBaseName);

            // A missing file yields an empty list without creating the file.
            if (string.IsNullOrEmpty(path))
            {
                return new List<T>();
            }

            using (var _DB = new LiteDatabase(path))
            {
                var _Table = _DB.GetCollection<T>(_tableName);

                // Only the query is guarded; a failure to open the file propagates to the caller.
                try
                {
                    result = _Table.FindAll().ToList();
                }
                catch
                {
                    result = new List<T>();
                }
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessBatchesInParallel<T>(IEnumerable<T> Source)
        {
            List<T> listall = new List<T>();

            Source.AsParallel().ToList();

            Stopwatch Timer = new Stopwatch();
            // The first timing covers only Source.Count(), which enumerates the whole sequence.
            Timer.Start();

            var count = Source.Count();
            Timer.Stop();

            Console.WriteLine($"{Timer.ElapsedMilliseconds}");
            Timer.Restart();

            // Rounds up so a partial last batch gets its own task, for example 1234 items gives
            // 2.468, then 3 tasks covering 500, 500 and 234 items. An empty source has no batch
            // to wait for.
            int _workerCount = Convert.ToInt32(Math.Ceiling((count / 500d)));
            if (_workerCount == 0)
            {
                return;
            }

            Task<List<T>>[] newTaskss = new Task<List<T>>[_workerCount];

            for (int i = 0; i < _workerCount; i++)
            {
                newTaskss[i] = Task<List<T>>.Factory.StartNew(state =>
                {
                    // The batch index comes in through the state argument, so each task reads its
                    // own index rather than the shared loop variable i.
                    var batchIndex = (int)state;
                    List<T> listk = new List<T>();

                    for (int j = 0; j < 500; j++)
                    {
                        // Stops the last batch at count; with 1234 items, batch 2 reads indices
                        // 1000 to 1233.
                        if ((j + (500 * batchIndex)) >= count)
                        {
                            break;
                        }
                        else
                        {
                            // ElementAt uses the indexer when Source is an IList and otherwise
                            // walks the sequence from the start, and every task reads Source
                            // concurrently.
                            var item = Source.ElementAt(j + ((500 * batchIndex)));
                            listk.Add(item);
                        }
                    }

                    return listk;

                }, i);
            }

            // The continuation is scheduled but not awaited, so this method returns before the
            // batches finish; the second timing is printed when all tasks complete.
            Task.Factory.ContinueWhenAll(newTaskss, completedTasks =>
            {
                foreach (var item in completedTasks)
                {
                    // Batches are appended in task array order, so listall keeps the source order.
                    listall.AddRange(item.Result);
                }

                Timer.Stop();

                Console.WriteLine($"{Timer.ElapsedMilliseconds}");
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<T> CastItems<T>(IEnumerable Items)
        {
            // Runs lazily: each cast happens only as the result is enumerated, and an item of the
            // wrong type throws InvalidCastException at that point.
            foreach (var listItem in Items)
            {
                yield return (T)listItem;
            }
        }
        #endregion 
    }
}
