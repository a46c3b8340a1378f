/*
 * Parses the program's command line into static properties that the rest of the controller reads.
 * Parse first resets every public static property by reflection, applies three fixed defaults,
 * then matches each argument to a property by name. Convert turns the text after the colon into
 * the property's type. Each call to Parse starts from defaults, so nothing carries over from an
 * earlier call.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using MeltaZo.CESecure.EncryptoData;

    /// <summary>
    /// The program's command line. "/Name" sets a flag and "/Name:value" any other value, Name
    /// being one of the properties below with case ignored.
    /// </summary>
    public static class ProgramArguments
    {
        public static bool Quiet { get; set; }
        public static bool AutoMountDevice { get; set; }
        public static bool AutoMountVault { get; set; }
        public static bool AutoDismount { get; set; }
        public static bool AutoEncryptDevice { get; set; }
        public static bool AutoEncryptVault { get; set; }
        public static string DismountDriveLetter { get; set; }
        public static int MountDeviceNumber { get; set; }
        public static int MountPartition { get; set; }
        public static string MountTargetDrive { get; set; }
        public static string MountVault { get; set; }
        public static string Password { get; set; }
        public static string AdminPassword { get; set; }
        public static string EncryptDriveLetter { get; set; }
        public static int EncryptDeviceNumber { get; set; }
        public static int EncryptPartitionNumber { get; set; }
        public static CoreOption<DriveFormat> EncryptFileSystem { get; set; }
        public static bool EncryptQuickFormat { get; set; }
        public static string EncryptVolumeLabel { get; set; }
        public static EncryptionAlgorithm EncryptEncryptionAlgorithm { get; set; }
        public static HashAlgorithm EncryptDigestAlgorithm { get; set; }
        public static string VaultFile { get; set; }
        public static long VaultSize { get; set; }

        /// <summary>
        /// Sets every value to its default, then to what the command line gives.
        /// </summary>
        public static void Parse(string[] args)
        {
            // The same array is used below to look up switch names.
            PropertyInfo[] properties = typeof(ProgramArguments).GetProperties(BindingFlags.Public | BindingFlags.Static);
            foreach (PropertyInfo property in properties)
            {
                Type type = property.PropertyType;
                // Value types get their zero value (false, 0, the enum's 0 member); strings and
                // CoreOption get null.
                property.SetValue(null, type.IsValueType ? Activator.CreateInstance(type) : null, null);
            }
            // These must follow the reset loop, which would otherwise clear them.
            EncryptFileSystem = new CoreOption<DriveFormat>(DriveFormat.Encrypto);
            EncryptEncryptionAlgorithm = EncryptionAlgorithm.Aes256;
            EncryptDigestAlgorithm = HashAlgorithm.Ripemd160;

            foreach (string arg in args)
            {
                // Only the first colon splits, so "/MountVault:C:\a.vault" gives name MountVault
                // and value "C:\a.vault".
                int colon = arg.IndexOf(':');
                // TrimStart drops every leading slash, so "//Quiet" also matches Quiet.
                string name = (colon < 0 ? arg : arg.Substring(0, colon)).TrimStart('/');
                // An argument without a leading slash never matches and is reported as unknown.
                PropertyInfo property = arg.StartsWith("/", StringComparison.Ordinal)
                    ? Array.Find(properties, p => String.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                    : null;
                // A bare switch is accepted only for bool properties; "/Password" with no value is
                // skipped, while "/Quiet:false" is converted and sets false.
                if (property == null || (colon < 0 && property.PropertyType != typeof(bool)))
                {
                    Console.WriteLine("Unknown switch skipped: {0}", arg);
                    continue;
                }
                try
                {
                    property.SetValue(null, colon < 0 ? true : Convert(arg.Substring(colon + 1), property.PropertyType), null);
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException)
                {
                    // Only bad values are skipped, such as "/VaultSize:" or a number too large for
                    // the type; other exceptions propagate.
                    Console.WriteLine("Invalid value skipped: {0}", arg);
                }
            }
        }

        private static object Convert(string value, Type type)
        {
            // CoreOption is tested before IsEnum, since its text names a DriveFormat member, case
            // ignored.
            if (type == typeof(CoreOption<DriveFormat>))
            {
                return new CoreOption<DriveFormat>((DriveFormat)Enum.Parse(typeof(DriveFormat), value, true));
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            // The invariant culture keeps number parsing the same under any regional settings.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
