/*
 * LINQ to SQL entity for one row of the Recently table, holding an express company name and code,
 * a tracking number, a logo, a state text and the time it was added. Each mapped setter acts only
 * when the value differs, raising PropertyChanging before and PropertyChanged after writing the
 * field; the DataContext uses this to track changes, and bindings use it to stay current.
 * LoadMoreVisibility is not a column: it is UI state carried on the entity and notifies on every
 * assignment.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;


namespace SYVANEX.Express.Model
{
    [Table]
    public class Recently : INotifyPropertyChanged, INotifyPropertyChanging
    {
        private int _recentlyId;

        /// <summary>
        /// The database assigns the identity on insert, and AutoSync.OnInsert copies it back into
        /// the object, so RecentlyId stays 0 until SubmitChanges inserts the row.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT NOT NULL Identity", CanBeNull = false, AutoSync = AutoSync.OnInsert)]
        public int RecentlyId
        {
            get { return _recentlyId; }
            set
            {
                // Skipping equal values keeps the entity from being marked as changed when a
                // binding writes back the same value.
                if (_recentlyId != value)
                {
                    NotifyPropertyChanging("RecentlyId");
                    _recentlyId = value;
                    NotifyPropertyChanged("RecentlyId");
                }
            }
        }

        private string _expressName;
        [Column]
        public string ExpressName
        {
            get { return _expressName; }
            set
            {
                if (_expressName != value)
                {
                    NotifyPropertyChanging("ExpressName");
                    _expressName = value;
                    NotifyPropertyChanged("ExpressName");
                }
            }
        }

        private string _expressCode;
        [Column]
        public string ExpressCode
        {
            get { return _expressCode; }
            set
            {
                if (_expressCode != value)
                {
                    NotifyPropertyChanging("ExpressCode");
                    _expressCode = value;
                    NotifyPropertyChanged("ExpressCode");
                }
            }
        }

        private string _expressNumber;
        [Column]
        public string ExpressNumber
        {
            get { return _expressNumber; }
            set
            {
                if (_expressNumber != value)
                {
                    NotifyPropertyChanging("ExpressNumber");
                    _expressNumber = value;
                    NotifyPropertyChanged("ExpressNumber");
                }
            }
        }

        private string _logoUrl;
        [Column]
        public string LogoUrl
        {
            get { return _logoUrl; }
            set
            {
                if (_logoUrl != value)
                {
                    NotifyPropertyChanging("LogoUrl");
                    _logoUrl = value;
                    NotifyPropertyChanged("LogoUrl");
                }
            }
        }

        private string _state;
        [Column]
        public string State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    NotifyPropertyChanging("State");
                    _state = value;
                    NotifyPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// Collapsed by default; with no Column attribute it is never stored or loaded.
        /// </summary>
        private Visibility _loadMoreVisibility = Visibility.Collapsed;

        public Visibility LoadMoreVisibility
        {
            get { return _loadMoreVisibility; }
            // Notifies even when the value is unchanged, and raises no PropertyChanging because
            // the DataContext does not track this property.
            set { _loadMoreVisibility = value; NotifyPropertyChanged("LoadMoreVisibility"); }
        }

        /// <summary>
        /// DateTime cannot be null, so an AddTime that is never set stays at DateTime.MinValue.
        /// </summary>
        private DateTime _addTime;
        [Column]
        public DateTime AddTime
        {
            get { return _addTime; }
            set
            {
                if (_addTime != value)
                {
                    NotifyPropertyChanging("AddTime");
                    _addTime = value;
                    NotifyPropertyChanged("AddTime");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify that a property changed
        private void NotifyPropertyChanged(String propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        // Used to notify that a property is about to change

        private void NotifyPropertyChanging(String propertyName)
        {
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
