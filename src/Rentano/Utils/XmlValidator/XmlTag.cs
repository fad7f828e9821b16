using System.Collections.Generic;

namespace Rentano.Utils.XmlValidator
{
    /// <summary>
    /// Podstawowy element xml
    /// </summary>
    public class XmlTag
    {
        private string _name;
        private IList<string> _allowedAttributes;
        private IList<string> _requiredAttributes;
        /// <summary>
        /// Starts with empty lists, so a new tag allows no attributes and requires none until they
        /// are filled in.
        /// </summary>
        public XmlTag()
        {
            AllowedAttributes = new List<string>();
            RequiredAttributes = new List<string>();
        }

        ///<summary>
        ///Nazwa taga
        ///</summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        ///<summary>
        ///Lista atrybutow ktore moga wystapic w tagu, jesli lista jest pusta atrybuty w tagu nie sa dozwolone
        ///</summary>
        public IList<string> AllowedAttributes
        {
            get { return _allowedAttributes; }
            // The setters accept any list, including null.
            set { _allowedAttributes = value; }
        }

        ///<summary>
        ///Atrybuty, ktore musza wystapic w tagu;
        ///</summary>
        public IList<string> RequiredAttributes
        {
            get { return _requiredAttributes; }
            set { _requiredAttributes = value; }
        }
    }
}
