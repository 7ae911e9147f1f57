// Stand-in for LINQ to SQL on the phone (System.Data.Linq, .Mapping) over SQL Server CE. The
// database is a file in the isolated store, "Data Source=isostore:/db.sdf": XML, one element a row
// named after its table class, one attribute a [Column]. The context loads every row into its
// Table<T> fields, queries are LINQ to Objects over those rows (a row is always the same object),
// and SubmitChanges numbers IsDbGenerated keys, applies inserts and deletes and writes the file.
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        private readonly string file;
        private readonly List<ITable> tables = new List<ITable>();

        public DataContext(string fileOrConnection)
        {
            file = fileOrConnection.Substring(fileOrConnection.IndexOf("isostore:/", StringComparison.Ordinal) + "isostore:/".Length);
            XElement database = null;
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(file))
                    using (var stream = store.OpenFile(file, FileMode.Open)) database = XElement.Load(stream);
            }
            foreach (FieldInfo field in GetType().GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Table<>)))
            {
                var table = (ITable)Activator.CreateInstance(field.FieldType, true);
                table.Load(database);
                field.SetValue(this, table);
                tables.Add(table);
            }
        }

        public bool DatabaseExists()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication()) return store.FileExists(file);
        }

        public void CreateDatabase()
        {
            Save();
        }

        public void SubmitChanges()
        {
            foreach (ITable table in tables) table.Apply();
            Save();
        }

        private void Save()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(file, FileMode.Create))
                new XElement("Database", tables.SelectMany(t => t.Rows())).Save(stream);
        }

        /// <summary>
        /// Dispose does nothing here, so the context keeps working afterwards, unlike LINQ to SQL,
        /// where using a disposed DataContext throws ObjectDisposedException.
        /// </summary>
        public void Dispose() { }
    }

    internal interface ITable
    {
        void Load(XElement database);
        void Apply();
        IEnumerable<XElement> Rows();
    }

    public sealed class Table<TEntity> : IEnumerable<TEntity>, ITable where TEntity : class
    {
        private static readonly PropertyInfo[] Columns = typeof(TEntity).GetProperties().Where(p => p.IsDefined(typeof(ColumnAttribute))).ToArray();
        private readonly List<TEntity> rows = new List<TEntity>();
        private readonly List<TEntity> inserts = new List<TEntity>();
        private readonly List<TEntity> deletes = new List<TEntity>();

        internal Table() { }

        public void InsertOnSubmit(TEntity entity) { inserts.Add(entity); }
        /// <summary>
        /// It takes any object, attached or not, while LINQ to SQL throws InvalidOperationException
        /// for an entity that its table has not attached.
        /// </summary>
        public void DeleteOnSubmit(TEntity entity) { deletes.Add(entity); }
        public void DeleteAllOnSubmit(IEnumerable<TEntity> entities) { deletes.AddRange(entities); }

        void ITable.Load(XElement database)
        {
            if (database == null) return;
            foreach (XElement element in database.Elements(typeof(TEntity).Name))
            {
                TEntity row = Activator.CreateInstance<TEntity>();
                foreach (PropertyInfo column in Columns)
                {
                    XAttribute value = element.Attribute(column.Name);
                    if (value != null) column.SetValue(row, Convert.ChangeType(value.Value, column.PropertyType, CultureInfo.InvariantCulture));
                }
                rows.Add(row);
            }
        }

        void ITable.Apply()
        {
            foreach (TEntity row in inserts)
            {
                foreach (PropertyInfo key in Columns.Where(c => c.GetCustomAttribute<ColumnAttribute>().IsDbGenerated))
                    key.SetValue(row, rows.Select(r => (int)key.GetValue(r)).DefaultIfEmpty(0).Max() + 1);
                rows.Add(row);
            }
            rows.RemoveAll(deletes.Contains);
            inserts.Clear();
            deletes.Clear();
        }

        IEnumerable<XElement> ITable.Rows()
        {
            return rows.Select(row => new XElement(typeof(TEntity).Name, Columns
                .Where(c => c.GetValue(row) != null)
                .Select(c => new XAttribute(c.Name, c.GetValue(row) is DateTime ? ((DateTime)c.GetValue(row)).ToString("o") : Convert.ToString(c.GetValue(row), CultureInfo.InvariantCulture)))));
        }

        public IEnumerator<TEntity> GetEnumerator() { return rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return rows.GetEnumerator(); }
    }
}

namespace System.Data.Linq.Mapping
{
    public enum AutoSync { Default, OnInsert }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public string DbType { get; set; }
        public bool CanBeNull { get; set; }
        public AutoSync AutoSync { get; set; }
    }
}
