/*
 * Fills a data-bound list control with one entry per member of an enumeration, shown as readable
 * text. Each member name is split into words before each capital letter, paired with its enum
 * value, and the list is bound so the control displays the text and returns the enum value as its
 * selected value.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace MeltaZo.GarteTra.Controls
{
    /// <summary>
    /// Utility methods that are used for UI controls.
    /// </summary>
    public static class ControlUtilities
    {
        /// <summary>
        /// Populates a list control with an enumeration but includes a space if the enum has multiple words.
        /// Example --- NonAlphaNeumeric becomes 'Non Alpha Neumeric'        
        /// </summary>
        /// <param name="listControl">The ListControl to populate</param>
        /// <param name="enumType">The Type to populate with. Note, you can pass Type with <c>typeof(Enum)</c> method.</param>
        /// <exception cref="ArgumentNullException">enumType is null.</exception>
        /// <exception cref="ArgumentNullException">ListControl is null.</exception>
        /// <exception cref="ArgumentException">enumType doesn't represent an Enum Type.</exception>
        public static void PopulateListControlEnumeration(ListControl listControl, Type enumType)
        {
            // The type is validated before the control, so a null or non-enum type is reported
            // even when the control is also null.
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Type must be an enumeration", "enumType");
            }

            if(listControl == null)
            {
                throw new ArgumentNullException("listControl");
            }

            // Enum.GetValues lists the members in ascending order of their underlying values,
            // which becomes the display order.
            List<TypedComboBoxData> list = new List<TypedComboBoxData>();
            foreach (object value in Enum.GetValues(enumType))
            {
                string name = Enum.GetName(enumType, value);
                list.Add(new TypedComboBoxData(ParseName(name), value));
            }
            // The string names must match the property names on TypedComboBoxData, because binding
            // looks members up by name; both are set before DataSource so the control uses them as
            // soon as the list is attached.
            listControl.DisplayMember = "DisplayMember";
            listControl.ValueMember = "Value";
            listControl.DataSource = list;
        }

        /// <summary>
        /// Puts a space before every uppercase letter except the first character, so consecutive
        /// capitals are split individually: "ABCValue" becomes "A B C Value", and an empty name
        /// gives an empty string.
        /// </summary>
        private static string ParseName(string name)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; ++i)
            {
                char ch = name[i];
                if (char.IsUpper(ch) && i > 0)
                {
                    sb.Append(' ');
                }
                sb.Append(ch);
            }
            return sb.ToString();
        }

    }
}
