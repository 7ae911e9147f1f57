/*
 * Sets up a LINQ to SQL database in isolated storage and maps three tables through ExpressContext.
 * DataBaseManager either creates an empty schema or copies a prebuilt db.sdf shipped as an
 * application resource into isolated storage. Both paths check for an existing database first, so
 * running either on an existing database leaves it untouched. ExpressDataContext hands out one
 * lazily created context shared by all callers, while the other methods open and dispose their own
 * short-lived contexts. ExpressCompany and Contact are mapped entities that raise PropertyChanging
 * before and PropertyChanged after each real value change, which LINQ to SQL uses for change
 * tracking.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace SYVANEX.Express.Model
{
    public class DataBaseManager
    {
        //数据库名称
        public readonly static string DBConnectionString = "Data Source=isostore:/db.sdf";

        /// <summary>
        /// Backing field for ExpressDataContext; it stays null until the getter first runs and is
        /// then reused for the life of the process, and nothing in this class disposes it.
        /// </summary>
        private static ExpressContext _expressDataContext = null;

        /// <summary>
        /// 创建数据库
        /// </summary>
        public static void CreateDataBase()
        {
            // A temporary context is enough to test for and create the schema, and the using block
            // disposes it before returning.
            using (var context = new ExpressContext(DBConnectionString))
            {
                if (!context.DatabaseExists())
                {
                    // CreateDatabase builds the tables from the Table and Column mappings
                    // reachable through ExpressContext's Table fields; InitDefaultData runs only
                    // right after a fresh creation, never against an existing database.
                    context.CreateDatabase();
                    InitDefaultData();
                }
            }
        }

        /// <summary>
        /// 复制数据库
        /// </summary>
        public static void MoveReferenceDatabase()
        {
            // Existence is checked through a LINQ to SQL context on the same connection string, so
            // the copy below runs only when no database is found there.
            bool bExists = Exists();

            if (!bExists)
            {
                // The prebuilt database is read from the application package at Resources/db.sdf;
                // the store and the resource stream are both disposed when the copy ends.
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                using (Stream resourceReader = Application.GetResourceStream(new Uri("Resources/db.sdf", UriKind.Relative)).Stream)
                {
                    // CreateFile writes db.sdf at the store root, which is the file that the
                    // isostore:/db.sdf connection string points to.
                    using (IsolatedStorageFileStream fileWriter = store.CreateFile("db.sdf"))
                    {
                        // Copies in 4096-byte chunks: Read returns how many bytes it filled and 0
                        // at the end, so a 10000-byte file is written as 4096, 4096 and 1808 bytes
                        // before the loop stops.
                        byte[] buff = new byte[4096];
                        int k = -1;

                        while ((k = resourceReader.Read(buff, 0, buff.Length)) > 0)
                        {
                            // Only k bytes are written, because the last read usually fills just
                            // part of the buffer.
                            fileWriter.Write(buff, 0, k);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 数据库是否存在
        /// </summary>
        /// <returns></returns>
        public static bool Exists()
        {
            bool isExists = false;
            // DatabaseExists is read inside the using block so the context is disposed before the
            // result is returned.
            using (var context = new ExpressContext(DBConnectionString))
            {
                isExists = context.DatabaseExists();
            }
            return isExists;
        }

        /// <summary>
        /// 初始化默认数据
        /// </summary>
        public static void InitDefaultData()
        {
        }

        /// <summary>
        /// 获取数据上下文
        /// </summary>
        public static ExpressContext ExpressDataContext
        {
            get
            {
                // Lazy creation on first access; every later caller gets the same instance, so
                // tracked entities and pending changes are shared among them.
                if (_expressDataContext == null)
                {
                    _expressDataContext = new ExpressContext(DBConnectionString);
                }
                return _expressDataContext;
            }
        }
    }

    /// <summary>
    /// LINQ to SQL context whose public Table fields are filled in by the DataContext base
    /// constructor, one per mapped entity class; the connection string selects the database file.
    /// </summary>
    public class ExpressContext : DataContext
    {
        public Table<ExpressCompany> ExpressTable;

        public Table<Contact> ContactTable;
        public Table<Recently> RecentlyTable;

        public ExpressContext(string connectionString) : base(connectionString) { }
    }

    /// <summary>
    /// 快递公司
    /// </summary>
    [Table]
    public class ExpressCompany : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// 编号
        /// </summary>
        private int expressId;

        /// <summary>
        /// 快递公司名称
        /// </summary>
        private string expressName;

        /// <summary>
        /// 快递公司代码
        /// </summary>
        private string expressCode;

        /// <summary>
        /// 快递公司名称拼音（用于排序）
        /// </summary>
        private string expressPinYin;

        /// <summary>
        /// 简介
        /// </summary>
        private string description;

        /// <summary>
        /// 网址
        /// </summary>
        private string url;

        /// <summary>
        /// 客服电话
        /// </summary>
        private string serviceTel;

        /// <summary>
        /// Logo的URL
        /// </summary>
        private string logoUrl;

        /// <summary>
        /// 本地化语言
        /// </summary>
        private string language;

        /// <summary>
        /// Identity key generated by the database; AutoSync.OnInsert copies the generated value
        /// back into ExpressId after SubmitChanges inserts the row, so a new object holds 0 until
        /// then.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int ExpressId
        {
            get
            {
                return this.expressId;
            }
            set
            {
                // Comparing first means the events fire only on a real change, and assigning the
                // same value raises nothing; every property setter in both entity classes follows
                // this pattern.
                if ((this.expressId != value))
                {
                    // PropertyChanging must fire before the field changes so LINQ to SQL can
                    // capture the original value when it builds the update.
                    this.NotifyPropertyChanging("ExpressId");
                    this.expressId = value;
                    this.NotifyPropertyChanged("ExpressId");
                }
            }
        }

        /// <summary>
        /// A Column attribute with no arguments maps to a column of the same name, with its type
        /// taken from the property type.
        /// </summary>
        [Column]
        public string ExpressName
        {
            get
            {
                return this.expressName;
            }
            set
            {
                if ((this.expressName != value))
                {
                    this.NotifyPropertyChanging("ExpressName");
                    this.expressName = value;
                    this.NotifyPropertyChanged("ExpressName");
                }
            }
        }

        [Column]
        public string ExpressCode
        {
            get
            {
                return this.expressCode;
            }
            set
            {
                if ((this.expressCode != value))
                {
                    this.NotifyPropertyChanging("ExpressCode");
                    this.expressCode = value;
                    this.NotifyPropertyChanged("ExpressCode");
                }
            }
        }

        /// <summary>
        /// ExpressViewModel.LoadReferenceData sorts companies by this column.
        /// </summary>
        [Column]
        public string ExpressPinYin
        {
            get
            {
                return this.expressPinYin;
            }
            set
            {
                if ((this.expressPinYin != value))
                {
                    this.NotifyPropertyChanging("ExpressPinYin");
                    this.expressPinYin = value;
                    this.NotifyPropertyChanged("ExpressPinYin");
                }
            }
        }

        [Column]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if ((this.description != value))
                {
                    this.NotifyPropertyChanging("Description");
                    this.description = value;
                    this.NotifyPropertyChanged("Description");
                }
            }
        }

        [Column]
        public string URL
        {
            get
            {
                return this.url;
            }
            set
            {
                if ((this.url != value))
                {
                    this.NotifyPropertyChanging("URL");
                    this.url = value;
                    this.NotifyPropertyChanged("URL");
                }
            }
        }

        [Column]
        public string ServiceTel
        {
            get
            {
                return this.serviceTel;
            }
            set
            {
                if ((this.serviceTel != value))
                {
                    this.NotifyPropertyChanging("ServiceTel");
                    this.serviceTel = value;
                    this.NotifyPropertyChanged("ServiceTel");
                }
            }
        }

        [Column]
        public string LogoUrl
        {
            get
            {
                return this.logoUrl;
            }
            set
            {
                if ((this.logoUrl != value))
                {
                    this.NotifyPropertyChanging("LogoUrl");
                    this.logoUrl = value;
                    this.NotifyPropertyChanged("LogoUrl");
                }
            }
        }

        /// <summary>
        /// LoadReferenceData keeps only rows whose Language equals the requested language string
        /// exactly.
        /// </summary>
        [Column]
        public string Language
        {
            get
            {
                return this.language;
            }
            set
            {
                if ((this.language != value))
                {
                    this.NotifyPropertyChanging("Language");
                    this.language = value;
                    this.NotifyPropertyChanged("Language");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // The null check is needed because invoking an event with no subscribers would throw a
            // NullReferenceException.
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        private void NotifyPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// 常用语
    /// </summary>
    [Table]
    public class Contact : INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// 编号
        /// </summary>
        private int phraseId;

        /// <summary>
        /// 常用语名称
        /// </summary>
        private string phraseName;

        /// <summary>
        /// 分类编号
        /// </summary>
        private int categoryId;

        /// <summary>
        /// 分类名称
        /// </summary>
        private string categoryName;

        /// <summary>
        /// 本地化语言
        /// </summary>
        private string language;

        /// <summary>
        /// Same identity-key mapping as ExpressId; ExpressViewModel.GetPhraseById looks rows up by
        /// this value.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int PhraseId
        {
            get
            {
                return this.phraseId;
            }
            set
            {
                if ((this.phraseId != value))
                {
                    this.NotifyPropertyChanging("PhraseId");
                    this.phraseId = value;
                    this.NotifyPropertyChanged("PhraseId");
                }
            }
        }

        [Column]
        public string PhraseName
        {
            get
            {
                return this.phraseName;
            }
            set
            {
                if ((this.phraseName != value))
                {
                    this.NotifyPropertyChanging("PhraseName");
                    this.phraseName = value;
                    this.NotifyPropertyChanged("PhraseName");
                }
            }
        }

        /// <summary>
        /// Each row stores both the category number and its name directly, with no mapped relation
        /// between them.
        /// </summary>
        [Column]
        public int CategoryId
        {
            get
            {
                return this.categoryId;
            }
            set
            {
                if ((this.categoryId != value))
                {
                    this.NotifyPropertyChanging("CategoryId");
                    this.categoryId = value;
                    this.NotifyPropertyChanged("CategoryId");
                }
            }
        }

        [Column]
        public string CategoryName
        {
            get
            {
                return this.categoryName;
            }
            set
            {
                if ((this.categoryName != value))
                {
                    this.NotifyPropertyChanging("CategoryName");
                    this.categoryName = value;
                    this.NotifyPropertyChanged("CategoryName");
                }
            }
        }

        /// <summary>
        /// Same per-language tagging as ExpressCompany.Language, so rows for several languages can
        /// share the table.
        /// </summary>
        [Column]
        public string Language
        {
            get
            {
                return this.language;
            }
            set
            {
                if ((this.language != value))
                {
                    this.NotifyPropertyChanging("Language");
                    this.language = value;
                    this.NotifyPropertyChanged("Language");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        private void NotifyPropertyChanging(string propertyName)
        {
            // Raised before the field is assigned, as in ExpressCompany, so the change tracker
            // sees the old value.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
