/*
 * Pairs an int id with a label set in the constructor; it has no access modifier, so it is
 * internal to this assembly.
 */
namespace DalraTra.Classes.ValueObjects
{
    class ObjModelType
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

        public ObjModelType(int id, string label)
        {
            this.id = id;
            this.label = label;
        }
    }
}
