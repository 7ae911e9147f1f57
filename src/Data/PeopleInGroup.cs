/*
 * A list of Person objects tagged with a string Key, such as one letter. HasItems is true once at
 * least one person has been added.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SYVANEX.Express.Data
{
    public class PeopleInGroup : List<Person>
    { 
        /// <summary>
        /// The key is fixed at construction, though the public setter still allows changing it
        /// later.
        /// </summary>
        public PeopleInGroup(string category)
        {
            // set the type of people stored in this group
            this.Key = category;
        }
        public string Key
        {
            get;
            set;
        }

        public bool HasItems
        {
            get { return this.Count > 0; }
        }
    }
}
