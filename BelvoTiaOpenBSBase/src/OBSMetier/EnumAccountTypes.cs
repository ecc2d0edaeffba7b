/*
 * Account categories, each pinned to an explicit integer code from 0 to 14; 0, the enum's default
 * value, is named Inconnu.
 */
namespace BelvoTia.OpenBSBase.OBSMetier
{
    public enum EnumAccountTypes
    {
        Inconnu   = 0,
        Autre     = 1,
        Clients   = 2,
        Fournisseurs = 3,
        Banque    = 4,
        Caisse    = 5,
        Charges   = 6,
        Produits  = 7,
        Capitaux  = 8,
        Immobilisations = 9,
        Stocks    = 10,
        Personnel = 11,
        Speciaux  = 12,
        Tiers     = 13,
        Financiers = 14
    }
}
