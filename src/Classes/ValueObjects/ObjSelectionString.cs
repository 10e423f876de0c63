/*
 * Holds a string value together with its display label, both set at construction and changeable
 * afterwards.
 */
namespace DalraTra.Classes.ValueObjects
{
	public class ObjSelectionString
	{
		private string _value;
		private string _label;

		public ObjSelectionString(string value, string label)
		{
            this.value = value;
            this.label = label;
		}

		public string value
		{
			get => _value;
			set => _value = value;
		}

		public string label
		{
			get => _label;
			set => _label = value;
		}
    }
}
