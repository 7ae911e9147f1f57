/*
 * Builds a lazily filled, app-wide lookup of Person entries from the express companies held in
 * App.ViewModel, plus a converter that colours jump-list groups. AllPeople.Current hands out one
 * shared instance; its indexer and enumerators call EnsureData first, which on first use copies
 * every express into a static dictionary keyed by ExpressId. The converter gives empty
 * PeopleInGroup groups the theme's PhoneDisabledBrush and paints all other groups white.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYVANEX.Express.Model;
using SYVANEX.Express.Common;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media;
using System.Windows;


namespace SYVANEX.Express.Data
{
    /// <summary>
    /// Wraps all collections populated from external data sources.
    /// Note: lazy loading is used so that no time is spent loading
    /// unless the app actually binds to this data.
    /// </summary>
    public class AllPeople : IEnumerable<Person>
    {
        #region Load data on demand

        /// <summary>
        /// Static and filled only once, so later changes to App.ViewModel.Expresses are not seen; a
        /// duplicate ExpressId makes Add throw during that first fill.
        /// </summary>
        static Dictionary<int, Person> _personLookup;
        private void EnsureData()
        {
            if (_personLookup == null)
            {
                _personLookup = new Dictionary<int, Person>();
                Person personObj;

                // Depends on App.ViewModel, which the App constructor creates, so this cannot run
                // before the app object exists.
                foreach (var item in App.ViewModel.Expresses)
                {
                    personObj = new Person();
                    personObj.ID = item.ExpressId;
                    personObj.Name = item.ExpressName;
                    personObj.Code = item.ExpressCode;
                    personObj.URL = item.URL;
                    personObj.Tel = item.ServiceTel;
                    personObj.PinYin = item.ExpressPinYin;
                    // An express without a logo gets the bundled default image under /Logos/;
                    // otherwise LogoUrl is used unchanged.
                    personObj.ImageUrl = String.IsNullOrEmpty(item.LogoUrl) ? string.Format("/Logos/{0}", "kuaidi100.png") : string.Format("{0}", item.LogoUrl);
                    personObj.Description = item.Description;
                    _personLookup.Add(item.ExpressId, personObj);
                }
            }
        }

        #endregion Load data on demand

        private static AllPeople _instance;
        public static AllPeople Current
        {
            get { return _instance ?? (_instance = new AllPeople()); }
        }

        // Lazily load the items in the list
        public Person this[int index]
        {
            get
            {
                EnsureData();
                Person person;
                // The argument is an ExpressId, not a position; an unknown id leaves person null,
                // so the indexer returns null rather than throwing.
                _personLookup.TryGetValue(index, out person);
                return person;
            }
        }

        #region IEnumerable<T> Members

        public IEnumerator<Person> GetEnumerator()
        {
            EnsureData();
            // Enumeration follows the dictionary's value order, which is not guaranteed to follow
            // ExpressId.
            return _personLookup.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            EnsureData();
            return _personLookup.Values.GetEnumerator();
        }

        #endregion
    }

    public class GroupToForegroundBrushValueConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Any value that is not a PeopleInGroup yields null, so the binding gets no brush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            PeopleInGroup group = value as PeopleInGroup;
            object returnValue = null;

            if (group != null)
            {
                if (group.Count == 0)
                {
                    returnValue = (SolidColorBrush)Application.Current.Resources["PhoneDisabledBrush"];
                }
                else
                {
                    returnValue = new SolidColorBrush(Colors.White);
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; converting back throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
