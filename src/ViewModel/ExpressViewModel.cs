/*
 * Holds the data that pages bind to and keeps the Recently table and its on-screen list in step.
 * The ExpressContext created by the string constructor backs every query and write; the
 * parameterless constructor leaves it null, so the data methods need the other constructor. Each
 * collection property creates an empty collection on first read, and its setter replaces the whole
 * collection and raises PropertyChanged. LoadReferenceData fills Expresses and Recentlies from the
 * database, and the delete and add-or-update methods change the table, submit, then mirror the
 * change in Recentlies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using SYVANEX.Express.Model;
using SYVANEX.Express.Data;
using SYVANEX.Express.Common;

namespace SYVANEX.Express.ViewModel
{
    public class ExpressViewModel : INotifyPropertyChanged
    {
        private ExpressContext db;
        private ObservableCollection<ExpressCompany> expresses;
        private ObservableCollection<data> kuaididatas;
        private ObservableCollection<Contact> contacts;
        private ObservableCollection<Recently> recentlies;
        private PeopleByFirstName people;

        public ExpressViewModel()
        { 
            
        }

        public ExpressViewModel(string DBConnectionString)
        {
            db = new ExpressContext(DBConnectionString);
        }

        public ObservableCollection<ExpressCompany> Expresses
        {
            get 
            {
                // Lazy creation means bindings never see null; no notification is raised here, so
                // a view that reads before a load gets an empty collection until the setter
                // replaces it.
                if (expresses == null)
                {
                    expresses = new ObservableCollection<ExpressCompany>();
                }

                return expresses; 
            }
            set 
            { 
                // Replacing the collection raises PropertyChanged so bound lists rebind; Add and
                // Remove calls rely on ObservableCollection's own change events instead.
                expresses = value; 
                NotifyPropertyChanged("Expresses"); 
            }
        }
        
        public ObservableCollection<data> KuaidiDatas
        {
            get 
            {
                if (kuaididatas == null)
                {
                    kuaididatas = new ObservableCollection<data>();
                }
                return kuaididatas; 
            }
            set 
            { 
                kuaididatas = value; 
                NotifyPropertyChanged("KuaidiDatas"); 
            }
        }

        public ObservableCollection<Contact> Contacts
        {
            get 
            {
                if (contacts == null)
                {
                    contacts = new ObservableCollection<Contact>();
                }

                return contacts; 
            }
            set 
            { 
                contacts = value; 
                NotifyPropertyChanged("Contacts"); 
            }
        }
        public ObservableCollection<Recently> Recentlies
        {
            get
            {
                if (recentlies == null)
                {
                    recentlies = new ObservableCollection<Recently>();
                }

                return recentlies;
            }
            set
            {
                recentlies = value;
                NotifyPropertyChanged("Recentlies");
            }
        }
        public PeopleByFirstName People
        {
            get 
            {
                if (people == null)
                {
                    // The PeopleByFirstName constructor copies, sorts and groups everyone from
                    // AllPeople, so the first read of People does all that work.
                    people = new PeopleByFirstName();
                }
                return people; 
            }
            set 
            { 
                people = value; 
                NotifyPropertyChanged("People"); 
            }
        }

        public void LoadReferenceData(string language)
        {
            // Only companies in the given language, sorted by pinyin name; the query runs when the
            // ObservableCollection constructor enumerates it.
            var query_Express =
                            from obj in db.ExpressTable
                            where obj.Language == language
                            orderby obj.ExpressPinYin
                            select obj;
            this.Expresses = new ObservableCollection<ExpressCompany>(query_Express);

            // Newest first by AddTime, limited to GlobalSettings.PageSize rows; with a page size
            // of 20 and 35 rows stored, only the 20 most recent are loaded.
            var query_Recently =
                from obj in (from obj in db.RecentlyTable
                             orderby obj.AddTime descending
                             select obj).Take(GlobalSettings.PageSize)
                select obj;

            this.Recentlies = new ObservableCollection<Recently>(query_Recently);
        }

        public void DeleteAllRecentlies()
        {
            // Deletes only the rows currently held in Recentlies, which can be fewer than the
            // table holds after Take limited the load; the list is cleared only after the submit
            // returns.
            db.RecentlyTable.DeleteAllOnSubmit(this.Recentlies);
            db.SubmitChanges();
            this.Recentlies.Clear();
        }

        public void DeleteRecently(string recentlyNumber)
        {
            // The context returns the same object for the same row, which is why IndexOf and
            // Remove can find it in Recentlies; when no row matches, nothing changes.
            Recently item = GetRecentlyByNumber(recentlyNumber);
            if (item != null)
            {
                if (this.Recentlies.IndexOf(item) >= 0)
                {
                    this.Recentlies.Remove(item);
                }
                db.RecentlyTable.DeleteOnSubmit(item);
                db.SubmitChanges();
            }
        }

        public Contact GetPhraseById(int phraseId)
        {
            var queryPhrase =
                        from obj in db.ContactTable
                        where (obj.PhraseId == phraseId)
                        select obj;
            // FirstOrDefault yields null when no row has that id.
            return queryPhrase.FirstOrDefault();
        }

        public Recently GetRecentlyByNumber(string recentlyNumber)
        {
            var queryRecently =
                        from obj in db.RecentlyTable
                        where (obj.ExpressNumber == recentlyNumber)
                        select obj;

            // ExpressNumber is not the key, so if several rows share a number only the first one
            // found is returned, and null when none match.
            return queryRecently.FirstOrDefault();
        }

        public void AddOrUpdateRecently(string expressName, string expressCode, string expressNumber, string logoUrl, string state)
        {
            // A known tracking number is reused rather than duplicated: a new one is inserted and
            // saved, and an existing one is moved to the top with a fresh time and state.
            Recently newRecently = GetRecentlyByNumber(expressNumber);
            if (newRecently == null)
            {
                newRecently = new Recently
                {
                    ExpressName = expressName,
                    ExpressCode = expressCode,
                    ExpressNumber = expressNumber,
                    LogoUrl = logoUrl,
                    State = state,
                    AddTime = System.DateTime.Now,
                };
                // Index 0 keeps the list newest-first, matching the order LoadReferenceData uses.
                this.Recentlies.Insert(0, newRecently);
                db.RecentlyTable.InsertOnSubmit(newRecently);
                db.SubmitChanges();
            }
            else
            {
                if (this.Recentlies.IndexOf(newRecently) >= 0)
                {
                    this.Recentlies.Remove(newRecently);
                }

                // The entity is tracked by the context, so setting its properties is enough for
                // SubmitChanges to issue an update; on this path only AddTime and State change.
                newRecently.AddTime = System.DateTime.Now;
                newRecently.State = state;
                db.SubmitChanges();
                // Reinserted at index 0 after the submit so the list order agrees with the new
                // AddTime.
                this.Recentlies.Insert(0, newRecently);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify Silverlight that a property has changed.
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

            }
        }
    }
}
