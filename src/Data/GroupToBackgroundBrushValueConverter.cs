/*
 * Picks a background brush for a PeopleInGroup binding. An empty group gets the application
 * resource PhoneChromeBrush and a group with at least one person gets PhoneAccentBrush.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace SYVANEX.Express.Data
{
    public class GroupToBackgroundBrushValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast turns any other value, including null, into a null group, so the
            // converter returns null instead of throwing.
            PeopleInGroup group = value as PeopleInGroup;
            object result = null;
            if (group != null)
            {
                if (group.Count == 0)
                {
                    result = (SolidColorBrush)Application.Current.Resources["PhoneChromeBrush"];
                }
                else
                {
                    result = (SolidColorBrush)Application.Current.Resources["PhoneAccentBrush"];
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
