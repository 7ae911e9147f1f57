/*
 * Static settings cache backed by PersistHelper storage: each setter keeps the value in a field
 * and saves it at once under its Constants key. PageSize, Language and LastSource read storage
 * only while their field holds an unset value, whereas FromIndex and ToIndex read storage on every
 * get.
 */
using System;
using WPCommon;

namespace SYVANEX.Express.Common
{
    public class GlobalSettings
    {
        /// <summary>
        /// -1 marks PageSize as not yet loaded; while the field is zero or less, the getter reads
        /// storage, which returns 10 when nothing has been saved.
        /// </summary>
        private static int pageSize = -1;
        private static string language = null;
        private static int fromIndex = 0;
        private static int toIndex = 0;
        private static string lastSource = null;

        public static int PageSize
        {
            get
            {
                if (pageSize <= 0)
                {
                    pageSize = PersistHelper.LoadSettingFromStorage<int>(Constants.S_PageSize, 10);
                }

                return pageSize;
            }
            set
            {
                pageSize = value;
                PersistHelper.SaveSettingToStorage(Constants.S_PageSize, value);
            }
        }

        public static string Language
        {
            get
            {
                // Null marks the value as not yet loaded; an empty string is treated the same way,
                // so it is read from storage again on each get.
                if (String.IsNullOrEmpty(language))
                {
                    language = PersistHelper.LoadSettingFromStorage<string>(Constants.S_Language, "");
                }

                return language;
            }
            set
            {
                language = value;
                PersistHelper.SaveSettingToStorage(Constants.S_Language, value);
            }
        }

        public static string LastSource
        {
            get
            {
                if (String.IsNullOrEmpty(lastSource))
                {
                    lastSource = PersistHelper.LoadSettingFromStorage<string>(Constants.S_LastSource, "");
                }

                return lastSource;
            }
            set
            {
                lastSource = value;
                PersistHelper.SaveSettingToStorage(Constants.S_LastSource, value);
            }
        }

        public static int FromIndex
        {
            get
            {
                // Storage is read on every get, so the field only mirrors the last value read or
                // written.
                fromIndex = PersistHelper.LoadSettingFromStorage<int>(Constants.S_FromIndex, 0);
                return fromIndex;
            }
            set
            {
                fromIndex = value;
                PersistHelper.SaveSettingToStorage(Constants.S_FromIndex, value);
            }
        }

        public static int ToIndex
        {
            get
            {
                toIndex = PersistHelper.LoadSettingFromStorage<int>(Constants.S_ToIndex, 0);
                return toIndex;
            }
            set
            {
                toIndex = value;
                PersistHelper.SaveSettingToStorage(Constants.S_ToIndex, value);
            }
        }

    }
}
