namespace Quabevo.Core.WPF.Common.LanguageEx
{
    using System.Globalization;
    using System.Windows;

    /// <summary>
    /// Texts of the user interface by key, from the string resources the running application has
    /// loaded for its language. A key without a text (or no application) gives the key itself, so
    /// callers may pass plain messages as well as keys.
    /// </summary>
    public static class LanguageReader
    {
        /// <summary>
        /// Language of the user interface, from the current UI culture: Japanese and English
        /// cultures give JaJP and EnUS, any other Chinese simplified.
        /// </summary>
        public static LanguageEnvironment Enviroment
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ja":
                        return LanguageEnvironment.JaJP;
                    case "en":
                        return LanguageEnvironment.EnUS;
                    default:
                        return LanguageEnvironment.ZhCN;
                }
            }
        }

        public static string GetValue(string key)
        {
            if (string.IsNullOrEmpty(key) || Application.Current == null)
            {
                return key;
            }
            return FindText(Application.Current, key) ?? key;
        }

        /// <summary>
        /// The text of the key with the arguments put into its {0}, {1}... places.
        /// </summary>
        public static string GetValueEx(string key, params object[] args)
        {
            var text = GetValue(key);
            return args == null || args.Length == 0 || text == null ? text : string.Format(text, args);
        }

        // Kept apart so that GetValue runs where only Application.Current exists (no WPF).
        private static string FindText(Application application, string key)
        {
            return application.Resources.Contains(key) ? application.Resources[key] as string : null;
        }
    }
}
