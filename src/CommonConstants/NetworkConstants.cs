/*
 * Maps between Wi-Fi country combo-box positions, their display labels and two-letter country
 * codes, using one private table searched linearly. Lookups by index return the label or code, or
 * an empty string when no entry has that index; the reverse lookup returns the index, or -1 for an
 * unknown code. Each entry's ComboBoxIndex equals its position in the list, running 0 to 35, so
 * getWiFiCountryCodeNum's count of 36 is also one past the highest valid index. It also holds a
 * byte limit for Wi-Fi network names.
 */
using System.Collections.Generic;

namespace Service.CommonConstants
{
    public static class NetworkConstants
    {
        /// <summary>
        /// Private, so callers reach the table only through the lookup methods below.
        /// </summary>
        private struct WiFiCountryCode
        {
            public int ComboBoxIndex;
            public string ComboBoxView;
            public string CountryCode;
        }

        /// <summary>
        /// A new entry must take the next ComboBoxIndex, 36, so that index and list position stay
        /// equal and the count still bounds the valid indexes; a duplicate index would be shadowed
        /// by the earlier entry, since every search stops at the first match.
        /// </summary>
        private static List<WiFiCountryCode> WiFiCountryCodeList = new List<WiFiCountryCode>()
        {
            new WiFiCountryCode() { ComboBoxIndex = 0,  ComboBoxView= "JP(Japan)",      CountryCode = "JP" },
            new WiFiCountryCode() { ComboBoxIndex = 1,  ComboBoxView= "CN(China)",      CountryCode = "CN" },
            new WiFiCountryCode() { ComboBoxIndex = 2,  ComboBoxView= "KR(Korea)",      CountryCode = "KR" },
            new WiFiCountryCode() { ComboBoxIndex = 3,  ComboBoxView= "US(USA)",        CountryCode = "US" },
            new WiFiCountryCode() { ComboBoxIndex = 4,  ComboBoxView= "CA(Canada)",     CountryCode = "CA" },
            new WiFiCountryCode() { ComboBoxIndex = 5,  ComboBoxView= "MX(Mexico)",     CountryCode = "MX" },
            new WiFiCountryCode() { ComboBoxIndex = 6,  ComboBoxView= "PA(Panama)",     CountryCode = "PA" },
            new WiFiCountryCode() { ComboBoxIndex = 7,  ComboBoxView= "PE(Peru)",       CountryCode = "PE" },
            new WiFiCountryCode() { ComboBoxIndex = 8,  ComboBoxView= "AR(Argentine)",  CountryCode = "AR" },
            new WiFiCountryCode() { ComboBoxIndex = 9,  ComboBoxView= "DE(EU)",         CountryCode = "DE" },
            new WiFiCountryCode() { ComboBoxIndex = 10, ComboBoxView= "NO(Norway)",     CountryCode = "NO" },
            new WiFiCountryCode() { ComboBoxIndex = 11, ComboBoxView= "SE(Sweden)",     CountryCode = "SE" },
            new WiFiCountryCode() { ComboBoxIndex = 12, ComboBoxView= "FI(Finland)",    CountryCode = "FI" },
            new WiFiCountryCode() { ComboBoxIndex = 13, ComboBoxView= "DK(Denmark)",    CountryCode = "DK" },
            new WiFiCountryCode() { ComboBoxIndex = 14, ComboBoxView= "CH(Switzerland)",CountryCode = "CH" },
            new WiFiCountryCode() { ComboBoxIndex = 15, ComboBoxView= "TR(Turkey)",     CountryCode = "TR" },
            new WiFiCountryCode() { ComboBoxIndex = 16, ComboBoxView= "IN(India)",      CountryCode = "IN" },
            new WiFiCountryCode() { ComboBoxIndex = 17, ComboBoxView= "TH(Thailand)",   CountryCode = "TH" },
            new WiFiCountryCode() { ComboBoxIndex = 18, ComboBoxView= "VN(Vietnam)",    CountryCode = "VN" },
            new WiFiCountryCode() { ComboBoxIndex = 19, ComboBoxView= "SG(Singapore)",  CountryCode = "SG" },
            new WiFiCountryCode() { ComboBoxIndex = 20, ComboBoxView= "RU(Russia)",     CountryCode = "RU" },
            new WiFiCountryCode() { ComboBoxIndex = 21, ComboBoxView= "KZ(Kazakhstan)", CountryCode = "KZ" },
            new WiFiCountryCode() { ComboBoxIndex = 22, ComboBoxView= "BY(Belarus)",    CountryCode = "BY" },
            new WiFiCountryCode() { ComboBoxIndex = 23, ComboBoxView= "IL(Israel)",     CountryCode = "IL" },
            new WiFiCountryCode() { ComboBoxIndex = 24, ComboBoxView= "ZA(South Africa)",CountryCode = "ZA" },
            new WiFiCountryCode() { ComboBoxIndex = 25, ComboBoxView= "BR(Brazil)",     CountryCode = "BR" },
            new WiFiCountryCode() { ComboBoxIndex = 26, ComboBoxView= "CL(Chile)",      CountryCode = "CL" },
            new WiFiCountryCode() { ComboBoxIndex = 27, ComboBoxView= "AU(Australia)",  CountryCode = "AU" },
            new WiFiCountryCode() { ComboBoxIndex = 28, ComboBoxView= "NZ(New Zealand)",CountryCode = "NZ" },
            new WiFiCountryCode() { ComboBoxIndex = 29, ComboBoxView= "TW(Taiwan)",     CountryCode = "TW" },
            new WiFiCountryCode() { ComboBoxIndex = 30, ComboBoxView= "ID(Indonesia)",  CountryCode = "ID" },
            new WiFiCountryCode() { ComboBoxIndex = 31, ComboBoxView= "GB(UK)",         CountryCode = "GB" },
            new WiFiCountryCode() { ComboBoxIndex = 32, ComboBoxView= "MY(Malaysia)",   CountryCode = "MY" },
            new WiFiCountryCode() { ComboBoxIndex = 33, ComboBoxView= "HK(Hong Kong)",  CountryCode = "HK" },
            new WiFiCountryCode() { ComboBoxIndex = 34, ComboBoxView= "SA(Saudi Arabia)",CountryCode = "SA" },
            new WiFiCountryCode() { ComboBoxIndex = 35, ComboBoxView= "AE(UAE)",        CountryCode = "AE" },
        };

        /// <summary>
        /// Checks the stored ComboBoxIndex, not list bounds; for the current table it returns true
        /// for 0 through 35 and false for -1 or 36.
        /// </summary>
        public static bool isExistWiFiCountryCodeFromIndex(int index)
        {
            foreach (var country in WiFiCountryCodeList)
            {
                if (country.ComboBoxIndex == index)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 36 for the current table.
        /// </summary>
        public static int getWiFiCountryCodeNum()
        {
            return WiFiCountryCodeList.Count;
        }

        /// <summary>
        /// Index 3 yields "US(USA)"; an unmatched index yields an empty string, not null.
        /// </summary>
        public static string getWiFiCuntryCodeComboBoxViewFromIndex(int index)
        {
            foreach (var country in WiFiCountryCodeList)
            {
                if (country.ComboBoxIndex == index)
                {
                    return country.ComboBoxView;
                }
            }

            return "";
        }

        /// <summary>
        /// Index 9 yields "DE", the code shown as "DE(EU)"; an unmatched index yields an empty
        /// string.
        /// </summary>
        public static string getWiFiCountryCodeFromIndex(int index)
        {
            foreach (var country in WiFiCountryCodeList)
            {
                if (country.ComboBoxIndex == index)
                {
                    return country.CountryCode;
                }
            }

            return "";
        }

        /// <summary>
        /// Compares with string ==, an ordinal and case-sensitive test, so "jp" returns -1 while
        /// "JP" returns 0; a null argument matches nothing and also returns -1.
        /// </summary>
        public static int getWiFiCountryCodeIndexFromCountryCode(string countryCode)
        {
            foreach (var country in WiFiCountryCodeList)
            {
                if (country.CountryCode == countryCode)
                {
                    return country.ComboBoxIndex;
                }
            }

            // -1 is outside every stored index, so callers can test for it before using the result
            // as a combo-box position.
            return -1;
        }

        /// <summary>
        /// A byte count, so a length check must use the encoded byte length of a name rather than
        /// its character count.
        /// </summary>
        public static readonly int SSID_MAX_BYTE = 32;
    }
}
