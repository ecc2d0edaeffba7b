/*
 * Journal types coded 0 to 8; 0, the enum default, is Inconnu.
 */
namespace BelvoTia.OpenBSBase.OBSMetier
{
    public enum EnumJournalTypes
    {
        Inconnu = 0,
        OD = 1,
        AC = 2,
        VE = 3,
        BQ = 4,
        AN = 5,
        CA = 6,
        DI = 7,
        TR = 8
    }
}
