using MeltaZo.GarteTra;

namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// A credential that unlocks a volume: it is checked against a password policy, and its
    /// final password is what the engine receives.
    /// </summary>
    public abstract class Credential
    {
        public abstract bool IsValid(PasswordPolicy policy);

        public abstract Password FinalPassword { get; }
    }
}
