/*
 * Plain container for a license key, its email and a path, each a settable string with no checks
 * of its own.
 */
namespace DalraTra.Classes.ValueObjects
{
    public class ObjLicense
    {
        string _key;
        public string key {
            get { return _key; }
            set { _key = value; }
        }

        string _email;
        public string email {
            get { return _email; }
            set { _email = value; }
        }

        string _path;
        public string path {
            get { return _path; }
            set { _path = value; }
        }
    }
}
