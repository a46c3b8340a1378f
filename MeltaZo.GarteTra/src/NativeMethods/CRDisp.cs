namespace MeltaZo.GarteTra.NativeMethods {
    /// <summary>CR_DISP disposition return status for a certificate request.</summary>
    public enum CRDisp : long {
        /// <summary>The request is still pending.</summary>
        CR_DISP_INCOMPLETE = 0,
        /// <summary>The request was returned from the server processed as invalid.</summary>
        CR_DISP_ERROR = 0x00000001,
        /// <summary>The request is denied by the server.</summary>
        CR_DISP_DENIED = 0x00000002,
        /// <summary>The request was issued and a certificate has been received.</summary>
        CR_DISP_ISSUED = 0x00000003,
        /// <summary>The request was issued outside of the request and a certificate has
        /// been received through another communication.</summary>
        CR_DISP_ISSUED_OUT_OF_BAND = 0x00000004,
        /// <summary>The request was taken under submission and will return pending status.</summary>
        CR_DISP_UNDER_SUBMISSION = 0x00000005,
        /// <summary>The certificate or the request was revoked.</summary>
        CR_DISP_REVOKED = 0x00000006
    } ;
}
