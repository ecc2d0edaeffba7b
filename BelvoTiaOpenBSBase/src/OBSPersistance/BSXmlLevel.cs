/*
 * Names five XML persistence levels: Ignore, Nothing, Simple, Title and All.
 */
namespace BelvoTia.OpenBSBase.OBSPersistance
{
  public enum BSXmlLevel
  {
    Ignore,
    Nothing,
    Simple,
    Title,
    All
  }
}
