/*
 * Holds an id and a label as a plain mutable pair. The constructor takes the id first, and both
 * values can be reassigned later without any checks.
 */
namespace DalraTra.Classes.ValueObjects
{
    public class ObjOptimisationType
    {
        string _label;
        string _id;

        public string label
        {
            get => _label;
            set => _label = value;
        }

        public string id
        {
            get => _id;
            set => _id = value;
        }

        public ObjOptimisationType(string id, string label)
        {
            this.id = id;
            this.label = label;
        }
    }
}
