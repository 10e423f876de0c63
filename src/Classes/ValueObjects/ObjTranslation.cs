/*
 * Holds one translated text together with the id it belongs to and its language, as three plain
 * read-write properties set by the constructor.
 */
namespace DalraTra.Classes.ValueObjects
{
    public class ObjTranslation
    {
        private string _id;
        private string _language;
        private string _text;

        public string id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Assigns through the properties with no checks, so a null id, language or text is kept as
        /// given.
        /// </summary>
        public ObjTranslation(string id, string language, string text)
        {
            this.id = id;
            this.language = language;
            this.text = text;
        }
    }
}
