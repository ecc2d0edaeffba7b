using BelvoTia.OpenBSBase.OBSPersistance;
using BelvoTia.OpenBSBase.OBSMetier;


namespace BelvoTia.OpenBSBase.OBSError
{
    /// <summary>
    /// Collects fatal errors and warnings in two separate lists, each capped at max entries. Each
    /// added error is stamped with the line currently being processed.
    /// </summary>
    public class Errors
    {

        #region Constructeurs
        public Errors()
        {
            this.fatals = new ListBS<Error>();
            this.warnings = new ListBS<Error>();
        }

        /// <summary>
        /// A null or empty lineContent leaves the default empty string in place.
        /// </summary>
        public Errors(int lineNumber, string lineContent)
        {
            this.fatals = new ListBS<Error>();
            this.warnings = new ListBS<Error>();

            if (!string.IsNullOrEmpty(lineContent))
            {
                this.lineContent = lineContent;
            }
            this.lineNumber = lineNumber;
        }

        #endregion

        #region Propriétés
        /// <summary>
        /// Obtient le nombre d'erreurs fatales
        /// </summary>
        [BS(BSXmlType.Ignore)]
        public int Fatal
        {
            get { return this.fatals.Count; }
        }

        /// <summary>
        /// Obtient le nombre d'erreurs non fatales
        /// </summary>
        [BS(BSXmlType.Ignore)]
        public int Warning
        {
            get { return this.warnings.Count; }
        }

        [BS(BSXmlType.Ignore)]
        public ListBS<Error> Fatals
        {
            get { return this.fatals; }
        }

        [BS(BSXmlType.Ignore)]
        public ListBS<Error> Warnings
        {
            get { return this.warnings; }
        }

        [BS(BSXmlType.Ignore)]
        public string LineContent
        {
            get { return this.lineContent; }
            set { this.lineContent = value; }
        }

        [BS(BSXmlType.Ignore)]
        public int LineNumber
        {
            get { return this.lineNumber; }
            set { this.lineNumber = value; }
        }
        #endregion

        #region Variables
        ListBS<Error> fatals;
        ListBS<Error> warnings;
        /// <summary>
        /// This cap is applied separately to fatals and to warnings in Add.
        /// </summary>
        int max = 1000;
        string lineContent = string.Empty;
        int lineNumber = 0;
        #endregion

        #region Méthodes
        /// <summary>
        /// Efface les deux liste d'erreur
        /// </summary>
        public void Clear()
        {
            this.fatals.Clear();
            this.warnings.Clear();
        }

        /// <summary>
        /// Ajoute une erreur dans la liste appropriée
        /// </summary>
        /// <param name="item"></param>
        public void Add(Error item)
        {
            // Null items are ignored. When this instance has a line number above zero or non-empty
            // line content, those values overwrite the ones already on the item; otherwise the
            // item keeps its own.
            if (item != null)
            {
                if (item.Fatal)
                {
                    // Dans le cas d'une erreur de type Fatal
                    if (lineNumber > 0)
                    {
                        item.LineNumber = lineNumber;
                    }
                    if (!string.IsNullOrEmpty(lineContent))
                    {
                        item.LineContent = lineContent;
                    }
                    // Cas numéro de ligne en cours (ajout en fin (le dernier dans la pile))
                    if (item.LineNumber > 0)
                    {
                        fatals.Add(item);
                    }
                    // Cas numéro de fin (ajout en debut (au sommet de la pile)
                    else
                    {
                        fatals.Insert(0, item);
                    }
                    // On verifi si on est pas au dessus de la limite, si oui on supprime le dernier
                    if (fatals.Count > max)
                    {
                        // Removing index max drops the 1001st entry and keeps the list at 1000.
                        // When the list is already full, an item added at the end is the one
                        // removed, while an item inserted at the front pushes out the previous
                        // last entry.
                        fatals.RemoveAt(max);
                    }
                }
                else
                {
                    //Cas non fatale
                    if (lineNumber > 0)
                    {
                        item.LineNumber = lineNumber;
                    }
                    if (!string.IsNullOrEmpty(lineContent))
                    {
                        item.LineContent = lineContent;
                    }
                    // Cas numéro de ligne en cours (ajout en fin (le dernier dans la pile))
                    if (item.LineNumber > 0)
                    {
                        warnings.Add(item);
                    }
                    // Cas numéro de fin (ajout en debut (au sommet de la pile)
                    else
                    {
                        warnings.Insert(0, item);
                    }
                    // On verifi si on est pas au dessus de la limite, si oui on supprime le dernier
                    if (warnings.Count > max)
                    {
                        warnings.RemoveAt(max);
                    }
                }
            }
        }

        /// <summary>
        /// Ajoute une serie d'erreurs dans la collection actuelle
        /// </summary>
        /// <param name="errors"></param>
        public void AddRange(Errors errors)
        {
            // A null argument is ignored. Each error goes through Add, so the cap applies, and
            // this instance's line number and content are written onto the same Error objects held
            // by errors, not onto copies.
            if (errors != null)
            {
                foreach (Error error in errors.Fatals)
                {
                    Add(error);
                }
                foreach (Error warning in errors.Warnings)
                {
                    Add(warning);
                }
            }
        }
        #endregion
    }
}
