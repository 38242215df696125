/*
 * The product name that titles, image file names and saved files carry, and the web site that the
 * Help menu opens.
 */
using SolvoNia.Resources;

namespace SolvoNia
{
    public static class Customizer
    {
        public static string ProductName
        {
            get { return "Brain"; }
        }

        public static string Website
        {
            get { return Resource.Website; }
        }
    }
}
