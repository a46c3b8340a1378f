namespace MeltaZo.GarteTra.Controls {
    /// <summary>Identifies the state of the toggled button.</summary>
    public enum ControlButtonState {
        /// <summary>Button is in a normal state.</summary>
        Up,
        /// <summary>Button is pressed.</summary>
        Down,
        /// <summary>Button is in a special mode (highlighted).</summary>
        Hover,
        /// <summary>The maximum bounds of the enumeration (i.e. <see cref="Hover" />).</summary>
        /// <remarks>This enumeration is like many others in the Common library and
        /// this dummy value is used to get the end of the collection or pass it to an
        /// internal validation method - these enumerations are not meant to be directly
        /// interacted with by old programs, such as Visual Basic 6.</remarks>
        Max = Hover
    }
}
