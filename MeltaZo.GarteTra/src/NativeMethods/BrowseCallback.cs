namespace MeltaZo.GarteTra.NativeMethods
{
    /// <summary>Application-defined callback function that the SHBrowseForFolder function
    /// calls when an event occurs. The system can send messages to the callback
    /// function before and after initialization, when the selection changes, or if
    /// the user selects an invalid folder name.</summary>
    /// <param name="hWnd">Window handle to the browse dialog. Use this handle to
    /// specify a new message in a call to <see cref="Win32.SendMessage" /> if you wish.</param>
    /// <param name="msg">Value identifying the event. </param>
    /// <param name="lParam">Message-dependent value. </param>
    /// <param name="wParam">User-defined value; address of the value is that as specified
    /// in the lParam member of the BROWSEINFO structure.</param>
    /// <returns>The return value is the return value of the method and is always 0
    /// (except in two cases noted in the Remarks section below). If return non-zero
    /// from the callback for an event where a non-zero value is expected, the results
    /// are undefined.</returns>
    public delegate int BrowseCallbackProc(System.IntPtr hWnd, int msg, System.IntPtr lParam, System.IntPtr wParam);
}
