/*
 * Thin wrapper that forwards queries and updates to the SimpleSQLManager bound by Init, which
 * DBManager calls before any query is made. The GetBaseData overloads derive the table name from
 * the row type and fetch one row by its id column.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using UnityEngine;

namespace DB
{
    public class DBHandle
    {
        public SimpleSQLManager sqlManager;

        public DBHandle()
        {
        }

        public void Init(SimpleSQLManager sqlM)
        {
            sqlManager = sqlM;
        }

        /// <summary>
        /// The table name is the type name in lower case: GetBaseData&lt;Item&gt;(5) selects the
        /// first row of "item" where id = 5.
        /// </summary>
        public T GetBaseData<T>(int id) where T : new()
        {
            return SelectFirstDB<T>($"{typeof(T).Name.ToLower()}", $"id = {id}");
        }
        
        public T GetBaseData<T>(string id) where T : new()
        {
            return SelectFirstDB<T>($"{typeof(T).Name.ToLower()}", $"id = {id}");
        }
        
        public List<T> SelectDB<T>(string dbName, string where = "", string orderBy = "") where T : new()
        {
            return sqlManager.SelectDB<T>(dbName, where, orderBy);
        }

        public SimpleDataTable SelectDB(string dbName, string where = "", string orderBy = "")
        {
            return sqlManager.SelectDB2(dbName, where, orderBy);
        }
        
        public void UpdateDB(string dbName, Hashtable datas, string where)
        {
            sqlManager.UpdateDB(dbName, datas, where);
        }

        public T SelectFirstDB<T>(string dbName, string where = "", string orderBy = "") where T : new()
        {
            return sqlManager.SelectFirstDB<T>(dbName, where, orderBy);
        }

        public void Clear()
        {
            // Unity's object truth test also skips a manager that has been destroyed.
            if (sqlManager)
            {
                sqlManager.Clear();
            }
        }
    }
}
