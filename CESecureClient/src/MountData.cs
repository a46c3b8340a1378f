/*
 * Holds what one mount needs: options, a credential and the result. The constructor fills every
 * field, so a new instance starts with an empty SingleCredential, default options and
 * MountResult.Unknown instead of nulls.
 */
using MeltaZo.CESecure.EncryptoData;

namespace CESecureClient
{
    // ReSharper disable once InconsistentNaming
    public class MountData
    {
        private MountOptionsManaged _mountOptions;
        private Credential _mountCredential;
        private MountResult _mountResult;

        public MountOptionsManaged MountOptions
        {
            get => _mountOptions;
            set => _mountOptions = value;
        }

        public Credential MountCredential
        {
            get => _mountCredential;
            set => _mountCredential = value;
        }

        public MountResult MountResult
        {
            get => _mountResult;
            set => _mountResult = value;
        }

        public MountData() {
            _mountCredential = new SingleCredential();
            _mountOptions = new MountOptionsManaged();
            _mountResult = MountResult.Unknown;
        }
    }
}
