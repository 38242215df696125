/*
 * Reads Resource.en.resx from the output folder with ResXResourceReader and checks that every
 * public static string property of the Resource class has a non-empty English text, and that two
 * format strings keep their highest placeholders.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using SolvoNia.Resources;
using Xunit;

namespace SolvoNia.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void EnglishTextsHoldEveryKeyTheDesignerDeclares()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Resource.en.resx");
            var texts = new ResXResourceReader(path).Cast<DictionaryEntry>()
                .ToDictionary(entry => (string) entry.Key, entry => (string) entry.Value);

            var keys = typeof(Resource).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(property => property.PropertyType == typeof(string)).Select(property => property.Name).ToList();
            // Pins the count so that a key added to or removed from the designer class has to be
            // noticed here.
            Assert.Equal(684, keys.Count);
            Assert.DoesNotContain(keys, key => !texts.ContainsKey(key) || string.IsNullOrEmpty(texts[key]));

            // Callers fill these with String.Format.
            Assert.Contains("{4}", texts["TitleFormat"]);
            Assert.Contains("{2}", texts["FirmwareProgress"]);
        }
    }
}
