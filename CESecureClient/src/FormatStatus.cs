/*
 * Carries two values for vault formatting: whether formatting is under way, and a long status
 * figure in FStat. Both are plain settable properties.
 */
namespace CESecureClient
{
    class FormatStatus
    {
        private bool isFormatting;
        private long fStat;

        // ReSharper disable once ConvertToAutoProperty
        public bool IsFormatting
        {
            get => isFormatting;
            set => isFormatting = value;
        }

        // ReSharper disable once ConvertToAutoProperty
        public long FStat
        {
            get => fStat;
            set => fStat = value;
        }
    }
}
