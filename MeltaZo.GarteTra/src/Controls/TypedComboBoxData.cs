/*
 * One entry of a data-bound list control: the text it shows and the value it stands for.
 * ControlUtilities binds lists of these by the property names DisplayMember and Value.
 */
namespace MeltaZo.GarteTra.Controls
{
    /// <summary>
    /// A display text paired with the value that a list control returns for it.
    /// </summary>
    public class TypedComboBoxData
    {
        private string _displayMember;
        private object _value;

        public TypedComboBoxData(string displayMember, object value)
        {
            _displayMember = displayMember;
            _value = value;
        }

        public string DisplayMember
        {
            get { return _displayMember; }
        }

        public object Value
        {
            get { return _value; }
        }
    }
}
