/*
 * A Dictionary keyed and valued by Object, for wizard state. It adds typed getters that run the
 * stored value through Convert with CurrentUICulture, plus an add-or-replace setter. The
 * serialization constructor passes SerializationInfo to Dictionary so that a serialized instance
 * can be rebuilt as this type. Each getter reads through the indexer, so a missing key throws
 * KeyNotFoundException and a null key throws ArgumentNullException before any conversion happens.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Globalization;

namespace MeltaZo.GarteTra.Controls {
    /// <summary>The WizardPropertiesDictionary stores a collection of state variables
    /// handling index, value pair entries. This dictionary represents meta-tag data
    /// specifically for the <see cref="WizardContainerBase" /> class. When a new
    /// entry has been added to the dictionary, other classes will be made aware of
    /// it and receive an immediate data push from the base container. If this feature
    /// is not wanted, set the AutomaticDataPush property false.</summary>
    [Serializable()]
    public class WizardPropertiesDictionary : Dictionary<Object, Object> {
        #region Constructor

        /// <summary>Creates the container reflecting the modified state of the properties
        /// contained in the Wizard Page(s) in a single wizard.</summary>
        public WizardPropertiesDictionary()
            : base() {
        }

        /// <summary>Initializes a new instance of the WizardPropertiesDictionary class
        /// from a SerializationInfo and StreamingContext instance.</summary>
        /// <param name="info">An object that holds all the data needed to serialize or
        /// deserialize.</param>
        /// <param name="context">Structure that represents the source and destination
        /// serialized streams.</param>
        public WizardPropertiesDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }
        #endregion

        #region Convenient getters

        /// <summary>Retrieves a boolean state value from the suppressed culture of the
        /// string value stored in the collection.</summary>
        /// <param name="key">The key value to access or modify.</param>
        /// <returns><b>True</b> or <b>false</b>.</returns>
        public Boolean GetBool(Object key) {
            // Strings convert only when they read True or False, ignoring case; other text throws
            // FormatException. Numbers give true for any nonzero value.
            return Convert.ToBoolean(this[key], CultureInfo.CurrentUICulture);
        }

        /// <summary>Retrieves an integer value from the suppressed culture of the
        /// string value stored in the collection.</summary>
        /// <param name="key">The key value to access or modify.</param>
        /// <returns>An integer value stored in the collection corresponding to the
        /// key parameter.</returns>
        public Int32 GetInt32(Object key) {
            // A stored string such as "42" is parsed with the UI culture, and a stored Int64 5
            // becomes 5. Text that is not a number throws FormatException, and a number outside
            // the Int32 range throws OverflowException.
            return Convert.ToInt32(this[key], CultureInfo.CurrentUICulture);
        }

        /// <summary>Retrieves a string value from the suppressed culture of the
        /// string value stored in the collection.</summary>
        /// <param name="key">The key value to access or modify.</param>
        /// <returns>The string value stored in the collection corresponding to the
        /// key parameter.</returns>
        public String GetString(Object key) {
            // Values that implement IConvertible are formatted with the UI culture. Other values
            // use their own ToString.
            return Convert.ToString(this[key], CultureInfo.CurrentUICulture);
        }

        #endregion

        #region Properties related

        /// <summary>Sets a value to the provided key in the properties stored
        /// in this collection.</summary>
        /// <param name="key">The key value to access or modify.</param>
        /// <param name="keyValue">New value for the key.</param>
        public void SetValue(Object key, Object keyValue) {
            // The indexer adds a missing key or replaces an existing one. Unlike Add, a duplicate
            // key is never an error.
            this[key] = keyValue;
        }
        #endregion
    }
}
