using BelvoTia.OpenBSBase.OBSError;

namespace BelvoTia.OpenBSBase.OBSTools
{
  /// <summary>
  /// Collects errors, up to 1000 entries.
  /// </summary>
  public class HelperErrorsBS
  {
    private const int maxErrors = 1000;

    private Errors anyErrors;

    public HelperErrorsBS()
    {
      this.anyErrors = new Errors();
      this.anyErrors.Capacity = maxErrors;
    }

    /// <summary>
    /// Ajoute une erreur à la fin de la liste
    /// </summary>
    /// <param name="err"></param>
    public void Add(Error err)
    {
      // At the cap, non-fatal errors are dropped. A fatal one replaces the last entry and goes to
      // the front, so fatal errors are kept.
      if (this.anyErrors.Count >= maxErrors)
      {
        //si le tableau d'erreur contient au moins 1000 erreurs 
        //et si l'erreur est fatale , l'ajoute en tête des erreurs 
        //en supprimant la dernière
        if (err.Fatal)
        {
          this.anyErrors.RemoveAt(this.anyErrors.Count - 1);
          this.anyErrors.Insert(0, err);
        }
      }
      else
      {
        this.anyErrors.Add(err);
      }

    }

    public void AddRange(Errors errs)
    {
      foreach (Error err in errs)
      {
        this.Add(err);
      }
    }

    public Error Save(string filename)
    {
      return null;
    }

    public Errors GetErrors()
    {
      // Returns the live list, not a copy.
      return this.anyErrors;
    }

    public void Clear()
    {
      if (this.anyErrors != null)
      {
        this.anyErrors.Clear();
      }
    }
  }
}
