using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SYVANEX.Express.Data
{
    public class PeopleByFirstName : List<PeopleInGroup>
    {
        private Dictionary<int, Person> _personLookup = new Dictionary<int, Person>();
        // choices for group names (keys)
        private static readonly string Groups = "#abcdefghijklmnopqrstuvwxyz";
        public PeopleByFirstName()
        {
            List<Person> sourceData = new List<Person>(AllPeople.Current);
            // sort 
            sourceData.Sort(Person.CompareByFirstName);

            // create lookup table for the groups and populate groups with unique names
            Dictionary<string, PeopleInGroup> lookup = new Dictionary<string, PeopleInGroup>();

            foreach (char c in Groups)
            {
                PeopleInGroup personGroup = new PeopleInGroup(c.ToString());
                this.Add(personGroup);
                lookup[c.ToString()] = personGroup;
            }

            // iterate over the people and place them in the correct group
            foreach (Person p in sourceData)
            {
                lookup[Person.GetFirstNameKey(p)].Add(p);
            }
        }
    }
}
