using System.Globalization;

namespace GameCommon
{
    /// <summary>
    /// Translation lookup. No catalogue ships and the source language is English, so every message
    /// id is its own translation.
    /// </summary>
    public static class I18n
    {
        public static string currentLocale = "en";
        public static CultureInfo cultureInfo = CultureInfo.GetCultureInfo("en");

        public static string _(string context, string msgid)
        {
            return msgid;
        }

        public static string FormatString(string format, params object[] args)
        {
            return FormatString(format, false, args);
        }

        /// <summary>
        /// ignoreRTL matters only for right-to-left locales, which have no catalogue here.
        /// </summary>
        public static string FormatString(string format, bool ignoreRTL, params object[] args)
        {
            return string.Format(cultureInfo, format, args);
        }
    }
}
