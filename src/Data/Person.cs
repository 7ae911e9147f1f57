using System;

namespace SYVANEX.Express.Data
{
    /// <summary>
    /// One courier as the A-Z list shows it, grouped by the first letter of its pinyin.
    /// </summary>
    public class Person
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string URL { get; set; }
        public string Tel { get; set; }
        public string PinYin { get; set; }
        public string ImageUrl { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The group key: the first letter of the pinyin, lower-cased, or "#" when it is not a-z.
        /// </summary>
        public static string GetFirstNameKey(Person person)
        {
            char key = String.IsNullOrEmpty(person.PinYin) ? '#' : char.ToLowerInvariant(person.PinYin[0]);
            return key >= 'a' && key <= 'z' ? key.ToString() : "#";
        }

        public static int CompareByFirstName(Person first, Person second)
        {
            return String.Compare(first.PinYin, second.PinYin, StringComparison.OrdinalIgnoreCase);
        }
    }
}
