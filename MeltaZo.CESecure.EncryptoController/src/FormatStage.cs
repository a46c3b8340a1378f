/*
 * Stages a format passes through, from Initializing to Completed, plus a separate Error stage.
 */
namespace MeltaZo.CESecure.EncryptoController
{
    /// <summary>
    /// Format stage indicator
    /// </summary>
    public enum FormatStage
    {
        Initializing,
        AnalyzingFileSystem,
        LayingDownTracks,
        EncryptingAllocationTables,
        Completed,
        Error
    }
}
