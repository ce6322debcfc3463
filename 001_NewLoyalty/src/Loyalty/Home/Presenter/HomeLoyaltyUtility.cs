/*
 * Maps the loyalty member code from the home response to a UserTypeLoyalty value.
 * HomeLoyaltyPresenter uses that value to choose between the not-enrollable card, the enrollment
 * flow and the tile list.
 */
using System;

namespace NewLoyalty.Loyalty.Home.Presenter
{
    public class HomeLoyaltyUtility
    {
        public enum UserTypeLoyalty
        {
            ISCRIVIBILE,
            ISCRITTO,
            RECESSO,
            CESSATO,
            NON_TROVATO
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "0" is enrollable, "1" enrolled, "R" withdrawn and
        /// "C" ended. Null, empty, "N" and any other code, for example "r", become NON_TROVATO.
        /// </summary>
        public static UserTypeLoyalty GetTipoUtente(string member)
        {
            if (string.IsNullOrEmpty(member))
            {
                return UserTypeLoyalty.NON_TROVATO;
            }

            if (member.Equals("0"))
            {
                return UserTypeLoyalty.ISCRIVIBILE;
            }
            else if (member.Equals("1"))
            {
                return UserTypeLoyalty.ISCRITTO;
            }
            else if (member.Equals("R"))
            {
                return UserTypeLoyalty.RECESSO;
            }
            else if (member.Equals("C"))
            {
                return UserTypeLoyalty.CESSATO;
            }
            else if (member.Equals("N"))
            {
                return UserTypeLoyalty.NON_TROVATO;
            }

            return UserTypeLoyalty.NON_TROVATO;
        }
    }

}
