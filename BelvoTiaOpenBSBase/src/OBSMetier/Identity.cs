/*
 * Holds a party's identification data as plain strings plus lists of strings for address lines,
 * phones, faxes, emails and contacts; most string setters turn null into an empty string. Check
 * validates the record by requiring a 14-character siret and a non-blank last name, trimming both
 * fields in place as it goes. CopyFrom merges another instance into this one, taking only the
 * non-empty values from the source. XML output and input run through Serialize and Deserialize,
 * which pass the instance to HelperXMLBS, while the file-based SaveAsXml and LoadAsXml throw.
 */
using System;
using System.Xml;
using System.Collections.Generic;

#region Directives OpenBS
using BelvoTia.OpenBSBase.OBS;
using BelvoTia.OpenBSBase.OBSTools;
using BelvoTia.OpenBSBase.OBSError;
using BelvoTia.OpenBSBase.OBSMetier;
using BelvoTia.OpenBSBase.OBSPersistance;
#endregion

namespace BelvoTia.OpenBSBase.OBSMetier
{
    /// <summary>
    /// ExpandableObjectConverter lets property grids and other designers show this object as an
    /// expandable node listing its public properties.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class Identity : BelvoTia.OpenBSBase.OBSPersistance.ISerializeXMLBS
    {

        #region Constructeurs "public"

        public Identity()
        {
            // Each list starts empty with room for one entry. The list fields must be non-null
            // before CopyFrom runs, because CopyFrom reads Count and calls Clear on them without
            // any null test.
            this.address = new List<string>(1);
            this.phone = new List<string>(1);
            this.fax = new List<string>(1);
            this.email = new List<string>(1);
            this.contact = new List<string>(1);
        }

        #endregion

        #region Propriétés

        #region Propriétés "public"

        /// <summary>
        /// Champ Guid du fournisseur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Guid
        {
            get
            {
                return this.guid;
            }
            set
            {
                // Unlike the other string setters, this one stores null as given. CopyFrom still
                // handles that case, because it tests the source's guid with IsNullOrEmpty.
                this.guid = value;
            }
        }
        private string guid = string.Empty;

        /// <summary>
        /// Civilité du frounisseur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Salutation
        {
            get
            {
                return this.salutation;
            }
            set
            {
                // A null value becomes string.Empty, so salutation is never null and other code
                // can compare it with string.Empty safely.
                if (value != null)
                {
                    this.salutation = value;
                }
                else
                {
                    this.salutation = string.Empty;
                }
            }
        }
        private string salutation = string.Empty;

        /// <summary>
        /// Numéro de dossier du fournisseur (en cas d'un fournisseur registré)
        /// </summary>
        [BS(BSXmlType.Value)]
        public string FolderNumber
        {
            get
            {
                return this.folderNumber;
            }
            set
            {
                // A null value is stored as string.Empty, which keeps the CopyFrom emptiness test
                // and later comparisons consistent.
                if (value != null)
                {
                    this.folderNumber = value;
                }
                else
                {
                    this.folderNumber = string.Empty;
                }
            }
        }
        private string folderNumber = string.Empty;

        /// <summary>
        /// Nom du fournisseur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string LastName
        {
            get
            {
                return this.lastName;
            }
            set
            {
                // A null value becomes string.Empty. Check depends on this, because it compares
                // lastName with string.Empty and then calls Trim on it.
                if (value != null)
                {
                    this.lastName = value;
                }
                else
                {
                    this.lastName = string.Empty;
                }
            }
        }
        private string lastName = string.Empty;

        /// <summary>
        /// Numéro de siret du fournisseur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Siret
        {
            get
            {
                return this.siret;
            }
            set
            {
                // A null value becomes string.Empty, so Check can call Trim on siret once it has
                // passed the comparison with string.Empty.
                if (value != null)
                {
                    this.siret = value;
                }
                else
                {
                    this.siret = string.Empty;
                }
            }
        }
        private string siret = string.Empty;

        /// <summary>
        /// Prenom du fournisseur
        /// </summary>
        [BS(BSXmlType.Value)]
        public string FirstName
        {
            get
            {
                return this.firstName;
            }
            set
            {
                if (value != null)
                {
                    this.firstName = value;
                }
                else
                {
                    this.firstName = string.Empty;
                }
            }
        }
        private string firstName = string.Empty;

        /// <summary>
        /// Adresse
        /// </summary>
        [BS(BSXmlType.Value)]
        public List<string> Address
        {
            get
            {
                return address;
            }
            // The list is stored by reference with no null check, so the caller's list and this
            // instance share the same object. Assigning null here makes CopyFrom throw when it
            // reads Count.
            set
            {
                address = value;
            }
        }
        private List<string> address;

        /// <summary>
        /// Postcode
        /// </summary>
        [BS(BSXmlType.Value)]
        public string PostCode
        {
            get
            {
                return this.postCode;
            }
            set
            {
                if (value != null)
                {
                    this.postCode = value;
                }
                else
                {
                    this.postCode = string.Empty;
                }
            }
        }
        private string postCode = string.Empty;

        /// <summary>
        /// City
        /// </summary>
        [BS(BSXmlType.Value)]
        public string City
        {
            get
            {
                return this.city;
            }
            set
            {
                if (value != null)
                {
                    this.city = value;
                }
                else
                {
                    this.city = string.Empty;
                }
            }
        }
        private string city = string.Empty;

        /// <summary>
        /// Pays
        /// </summary>
        [BS(BSXmlType.Value)]
        public string Country
        {
            get
            {
                return this.country;
            }
            set
            {
                if (value != null)
                {
                    this.country = value;
                }
                else
                {
                    this.country = string.Empty;
                }
            }
        }
        private string country = string.Empty;

        /// <summary>
        /// Phone
        /// </summary>
        [BS(BSXmlType.Value)]
        public List<string> Phone
        {
            get
            {
                return phone;
            }
            // Same rule as Address: the list is shared by reference, and assigning null breaks
            // CopyFrom.
            set
            {
                phone = value;
            }
        }
        private List<string> phone;

        /// <summary>
        /// Fax
        /// </summary>
        [BS(BSXmlType.Value)]
        public List<string> Fax
        {
            get
            {
                return fax;
            }
            set
            {
                fax = value;
            }
        }
        private List<string> fax;

        /// <summary>
        /// E-mail
        /// </summary>
        [BS(BSXmlType.Value)]
        public List<string> Email
        {
            get
            {
                return email;
            }
            // The list is stored by reference and may be set to null, which makes CopyFrom throw
            // when it reads email.Count.
            set
            {
                email = value;
            }
        }
        private List<string> email;

        /// <summary>
        /// Contact
        /// </summary>
        [BS(BSXmlType.Value)]
        public List<string> Contact
        {
            get
            {
                return contact;
            }
            set
            {
                contact = value;
            }
        }
        private List<string> contact;
        #endregion

        #endregion

        #region Fonctions "public"

        /// <summary>
        /// Effectue un test pour s'assurer que les propriétés sont bien renseignées
        /// </summary>
        /// <returns>flag indiquant l'état du tests - true si ok, false sinon</returns>
        public bool Check()
        {
            // ret stays false unless the siret test passes, so an empty siret fails the check
            // before lastName is even looked at.
            bool ret = false;
            if (this.siret != string.Empty)
            {
                // Trim writes back into the field, so Check changes the stored value. For example,
                // " 12345678901234 " is stored as "12345678901234", whose length of 14 passes the
                // test.
                this.siret = this.siret.Trim();
                // Only the trimmed length is checked, so any 14 characters pass, digits or not.
                // Thirteen or fifteen characters fail.
                if (this.siret.Length == 14)
                {
                    ret = true;
                }
            }
            if (ret)
            {
                if (this.lastName != string.Empty)
                {
                    // A last name made only of spaces, such as "   ", trims to "" with length 0,
                    // so Check returns false and the field is left holding "".
                    this.lastName = this.lastName.Trim();
                    ret = this.lastName.Length > 0;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Copie/fusionne les infos dans l'instance 
        /// </summary>
        /// <param name="identityIn"></param>
        public void CopyFrom(Identity identityIn)
        {
            #region Simples

            // The string fields merge one by one: a non-empty source value overwrites this one,
            // and a null or empty source value keeps the current value. For example, this.city
            // "Lyon" with source city "" stays "Lyon". A null identityIn throws
            // NullReferenceException here.
            if (!string.IsNullOrEmpty(identityIn.city))
            {
                this.city = identityIn.city;
            }
            if (!string.IsNullOrEmpty(identityIn.country))
            {
                this.country = identityIn.country;
            }
            if (!string.IsNullOrEmpty(identityIn.firstName))
            {
                this.firstName = identityIn.firstName;
            }
            if (!string.IsNullOrEmpty(identityIn.folderNumber))
            {
                this.folderNumber = identityIn.folderNumber;
            }
            if (!string.IsNullOrEmpty(identityIn.guid))
            {
                this.guid = identityIn.guid;
            }
            if (!string.IsNullOrEmpty(identityIn.lastName))
            {
                this.lastName = identityIn.lastName;
            }
            if (!string.IsNullOrEmpty(identityIn.postCode))
            {
                this.postCode = identityIn.postCode;
            }
            if (!string.IsNullOrEmpty(identityIn.salutation))
            {
                this.salutation = identityIn.salutation;
            }
            if (!string.IsNullOrEmpty(identityIn.siret))
            {
                this.siret = identityIn.siret;
            }

            #endregion

            #region Listes

            // A list is replaced as a whole only when the source list has at least one item; an
            // empty source list keeps the current entries. The items are copied into this
            // instance's own list, so the two instances do not end up sharing a list.
            if (identityIn.address.Count > 0)
            {
                this.address.Clear();
                foreach (string item in identityIn.address)
                {
                    this.address.Add(item);
                }
            }
            if (identityIn.contact.Count > 0)
            {
                this.contact.Clear();
                foreach (string item in identityIn.contact)
                {
                    this.contact.Add(item);
                }
            }
            if (identityIn.email.Count > 0)
            {
                this.email.Clear();
                foreach (string item in identityIn.email)
                {
                    this.email.Add(item);
                }
            }
            if (identityIn.fax.Count > 0)
            {
                this.fax.Clear();
                foreach (string item in identityIn.fax)
                {
                    this.fax.Add(item);
                }
            }
            if (identityIn.phone.Count > 0)
            {
                this.phone.Clear();
                foreach (string item in identityIn.phone)
                {
                    this.phone.Add(item);
                }
            }
            #endregion

        }

        #region OBSPersistance.ISerializeXmlBS

        /// <summary>
        /// This method throws on every call, so an Identity is never written to a file by itself;
        /// it goes to XML only through Serialize.
        /// </summary>
        public bool SaveAsXml(string filename, string name, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// This method also throws on every call; reading an Identity has to go through
        /// Deserialize.
        /// </summary>
        public bool LoadAsXml(string filename, OBS.OpenBS openBS, object ctrl)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool Serialize(XmlWriter writer, string name, object ctrl)
        {
            // The name argument and ctrl are passed on unchanged to HelperXMLBS, which receives
            // the instance itself as the object to write.
            return HelperXMLBS.Serialize(writer, this, name, ctrl);
        }

        public bool Deserialize(XmlReader reader, OBS.OpenBS openBS, object ctrl)
        {
            // The openBS argument is not passed on; only the reader, this instance and ctrl go to
            // HelperXMLBS.Deserialize.
            return HelperXMLBS.Deserialize(reader, this, ctrl);
        }

        #endregion

        #endregion
    }
}
