/*
 * The languages the program knows: the name shown in the Language menu and the language dialogs,
 * and the culture code that names its Resources\Resource.<code>.resx file.
 */
using System.Collections.Generic;

namespace SolvoNia.Views.Language
{
    public static class ResourceLanguage
    {
        /// <summary>
        /// Display name -> culture code. The names must not hold '_', which the menu strips.
        /// </summary>
        public static readonly Dictionary<string, string> StateData = new Dictionary<string, string>
        {
            { "English", "en" },
            { "Italiano", "it" },
            { "Deutsch", "de" }
        };
    }
}
