/*
 * Pairs a numeric model type id with its label, both set through the constructor and still
 * writable afterwards through the public properties.
 */
namespace DalraTra.Classes.ValueObjects
{
    public class ObjMT4ModelType
    {
        string _label;
        public string label {
            get { return _label; }
            set { _label = value; }
        }

        int _id;
        public int id {
            get { return _id; }
            set { _id = value; }
        }

        public ObjMT4ModelType(int id, string label)
        {
            this.id = id;
            this.label = label;
        }
    }
}
