namespace MeltaZo.GarteTra.NativeMethods {
    /// <summary>
    /// Certificate request encoding
    /// </summary>
    public enum CRIN : long {
        /// <summary>The InData is Base64 encoded with header and footer.</summary>
        CR_IN_BASE64HEADER = 0x00000000,
        /// <summary>The InData is Base64 encoded.</summary>
        CR_IN_BASE64 = 0x00000001,
        /// <summary>The InData is binary, formatting is still necessary.</summary>
        CR_IN_BINARY = 0x00000002,
        /// <summary>Any encoding.</summary>
        CR_IN_ENCODEANY = 0x000000ff,
        /// <summary>Encoding mask.</summary>
        CR_IN_ENCODEMASK = 0x000000ff,
        /// <summary>Any formatting.</summary>
        CR_IN_FORMATANY = 0x00000000,
        /// <summary>The InData is a PKCS10.</summary>
        CR_IN_PKCS10 = 0x00000100,
        /// <summary>The InData is a KEYGEN request.</summary>
        CR_IN_KEYGEN = 0x00000200,
        /// <summary>The InData is a PKCS7.</summary>
        CR_IN_PKCS7 = 0x00000300,
        /// <summary>Format mask.</summary>
        CR_IN_FORMATMASK = 0x0000ff00,
        /// <summary>The remote procedure call is valid.</summary>
        CR_IN_RPC = 0x00020000
    }
}
