/*
 * The library's string resources, read from Resources.resx beside this file.
 */
using System.Globalization;
using System.Resources;

namespace MeltaZo.GarteTra.Properties
{
    internal class Resources
    {
        /// <summary>
        /// Stays null until ResourceManager is first read, and is then kept for the rest of the
        /// process.
        /// </summary>
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    // The base name must equal the manifest name the .resx compiles to in this
                    // assembly; otherwise GetString throws MissingManifestResourceException.
                    resourceManager = new ResourceManager("MeltaZo.GarteTra.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// While this is null, each lookup uses the current thread's UI culture; setting it forces
        /// that culture for every string below.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each read looks its key up again, and a key missing from the resources gives null.
        /// </summary>
        internal static string PasswordStrength_Unrated { get { return ResourceManager.GetString("PasswordStrength_Unrated", Culture); } }
        internal static string PasswordStrength_Weak { get { return ResourceManager.GetString("PasswordStrength_Weak", Culture); } }
        internal static string PasswordStrength_Medium { get { return ResourceManager.GetString("PasswordStrength_Medium", Culture); } }
        internal static string PasswordStrength_Strong { get { return ResourceManager.GetString("PasswordStrength_Strong", Culture); } }
        internal static string PasswordStrength_Best { get { return ResourceManager.GetString("PasswordStrength_Best", Culture); } }
        internal static string Exc_GraphicPanel_HandleEastWest_UnidentifiedImage { get { return ResourceManager.GetString("Exc_GraphicPanel_HandleEastWest_UnidentifiedImage", Culture); } }
    }
}
