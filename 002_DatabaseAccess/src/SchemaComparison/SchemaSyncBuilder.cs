/*
 * Builds the SQL statements that move a table from one declared schema version to another. It
 * looks up two tables by version in the entity list cached from TObject's namespace and compares
 * their field names case-insensitively. If the old table has a field the new one lacks, it emits a
 * rebuild: copy the kept columns into a backup table, drop the original, and rename the backup
 * back. It then adds an ALTER TABLE ADD COLUMN for every new field, with a SQLite type mapped from
 * the field's .NET type. When the two table names differ, it also records the pair in VmU_DbTable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Any;
using Any.Core.ORM;
using Any.Data;
using Any.Data.Entity;
using Any.DB;
using Any.Helper;
using Any.Model;
using Any.Model.Expression;
namespace SchemaComparison
{
    class SchemaSyncBuilder<TObject> : ORMBase where TObject : class, new()
    {
        public List<string> CompareTables(string mainVersion, string tableVersion)
        {
            try
            {
                List<string> res = new List<string>();
                List<string> mainFields = new List<string>();
                List<string> tableFields = new List<string>();
                Dictionary<string, string> typeField = new Dictionary<string, string>();
                Dictionary<string, DbField> mainAttrs = null;
                Dictionary<string, DbField> tableAttrs = null;
                List<string> addedFields = new List<string>();
                StringBuilder keptFields = new StringBuilder();
                bool isFound = false;
                bool isRebuild = false;
                var mainName = string.Empty;
                var tableName = string.Empty;
                // The namespace and table list are cached on first use, so later calls reuse the
                // same table list.
                if (null == _MainClassNameSpace)
                {
                    _MainClassNameSpace = ReflectHelper.GetClassNameSpace<TObject>();
                    _MainTables = GetTableList(_MainClassNameSpace);//获得所有的表
                }
                // The first table whose Version equals mainVersion wins, and later matches are
                // ignored.
                foreach (DbTable table in _MainTables)
                {
                    if (table.Version == mainVersion)
                    {
                        mainAttrs = table.FieldAttributes;
                        mainName = table.Name;
                        break;
                    }
                }
                // If no table matched mainVersion, mainAttrs is still null and this loop throws,
                // which surfaces through the catch at the end.
                foreach (var pair in mainAttrs)//A表结构为拟升级前的表结构
                {
                    mainFields.Add(pair.Key);
                }
                foreach (DbTable table in _MainTables)
                {
                    if (table.Version == tableVersion)
                    {
                        tableAttrs = table.FieldAttributes;
                        tableName = table.Name;
                        break;
                    }
                }
                foreach (var pair in tableAttrs)//B表结构为升级后的表结构
                {
                    tableFields.Add(pair.Key);
                    // Type names are compared in lower case, so "System.Int32" becomes INTEGER.
                    // The keys are lower-cased so that the lookup for added fields matches
                    // regardless of case.
                    if ("system.int32" == pair.Value.Type.ToLower())
                    {
                        typeField.Add(pair.Key.ToLower(), "INTEGER");
                    }
                    else if ("system.string" == pair.Value.Type.ToLower())
                    {
                        typeField.Add(pair.Key.ToLower(), "NVARCHAR");
                    }
                    else if ("system.datetime" == pair.Value.Type.ToLower())
                    {
                        typeField.Add(pair.Key.ToLower(), "DATETIME");
                    }
                    else
                    {
                        // Any other type is emitted as Type(Lenght); for example, Type "DECIMAL"
                        // with Lenght 10 gives "DECIMAL(10)".
                        typeField.Add(pair.Key.ToLower(), string.Format("{0}({1})", pair.Value.Type, pair.Value.Lenght));
                    }
                }
                // A rebuild is needed as soon as one old field has no case-insensitive match among
                // the new fields. For example, old Id, Name, Age against new Id, Name, Email sets
                // isRebuild because of Age.
                foreach (string f1 in mainFields)
                {
                    isFound = false;
                    foreach (string f2 in tableFields)
                    {
                        if (f1.ToLower() == f2.ToLower())
                        {
                            isFound = true;
                            break;
                        }
                    }
                    if (!isFound)
                    {
                        isRebuild = true;
                    }
                }
                //找出B表中比A表新增的字段
                foreach (string f2 in tableFields)
                {
                    isFound = false;
                    foreach (string f1 in mainFields)
                    {
                        if (f1.ToLower() == f2.ToLower())
                        {
                            isFound = true;
                            break;
                        }
                    }
                    if (!isFound)
                    {
                        addedFields.Add(f2);
                    }
                    else
                    {
                        // keptFields collects the target fields that also exist in the old
                        // table. This is the column list copied during a rebuild.
                        keptFields.Append(string.Format("{0},", f2));
                    }
                }
                // Drops the trailing comma; continuing the example, "Id,Name," becomes "Id,Name"
                // for the SELECT list.
                if (0 != keptFields.Length)
                {
                    keptFields.Remove(keptFields.Length - 1, 1);
                }
                //重建表
                if (isRebuild)
                {
                    // The three statements must run in this order. The copy reads the original
                    // before the drop, and the rename restores mainName so that the ADD COLUMN
                    // statements below target it.
                    res.Add(string.Format("INSERT INTO {0}_backup SELECT {1} FROM {0}", mainName, keptFields));
                    res.Add(string.Format("DROP TABLE {0}", mainName));
                    res.Add(string.Format("ALTER TABLE {0}_backup RENAME TO {0}", mainName));
                }
                //增加列
                foreach (string addedField in addedFields)
                {
                    // Continuing the example, Email is looked up as "email" and yields "ALTER
                    // TABLE <mainName> ADD COLUMN Email NVARCHAR".
                    if (typeField.ContainsKey(addedField.ToLower()))
                    {
                        res.Add(string.Format("ALTER TABLE {0} ADD COLUMN {1} {2}", mainName, addedField, typeField[addedField.ToLower()]));
                    }
                }
                //增加表信息
                if (mainName != tableName)
                {
                    res.Add(string.Format("INSERT INTO VmU_DbTable VALUES('{0}', '{1}')", mainName, tableName));
                }
                return res;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message text.
                throw new Exception(string.Format("升级过程中出现异常：{0}.", e.Message));
            }
        }
    }
}
