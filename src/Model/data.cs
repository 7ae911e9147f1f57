/*
 * Bindable record pairing a time with a line of text, with change notifications on both
 * properties. Unlike the Recently entity, its setters raise PropertyChanging and PropertyChanged
 * on every assignment, even when the value is unchanged, and the class has no database mapping.
 */
using System;
using System.ComponentModel;

namespace SYVANEX.Express.Model
{
    public class data : INotifyPropertyChanged, INotifyPropertyChanging
    {
        public data()
        {

        }
        
        /// <summary>
        /// Assigns through the properties, so notifications are raised, though no handler can be
        /// attached yet while the constructor runs.
        /// </summary>
        public data(DateTime time, string context)
        {
            this.time = time;
            this.context = context;
        }
        
        private DateTime _time;
        public DateTime time
        {
            get
            {
                return this._time;
            }
            set
            {
                NotifyPropertyChanging("time");
                this._time = value;
                NotifyPropertyChanged("time");
            }
        }

        private string _context;
        public string context
        {
            get
            {
                return this._context;
            }
            set
            {
                NotifyPropertyChanging("context");
                this._context = value;
                NotifyPropertyChanged("context");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot lead to invoking null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;
        private void NotifyPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler handler = this.PropertyChanging;
            if (null != handler)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
    }

}
