/*
 * Holds an IPv4 address as four ints, first to fourth octet, with no range check, so values
 * outside 0 to 255 are kept as given. The parameterless constructor leaves all four at 0.
 */
using System;

namespace ValdeMex.Steuerelemente.Picker
{
    /// <summary>
    /// IPv4-Adresse aus vier Teilen.
    /// </summary>
    [Serializable]
    public class KwlIpAdr
    {
        public int IpAdr1 { get; set; }
        public int IpAdr2 { get; set; }
        public int IpAdr3 { get; set; }
        public int IpAdr4 { get; set; }

        public KwlIpAdr()
        {
        }

        public KwlIpAdr(int ipAdr1, int ipAdr2, int ipAdr3, int ipAdr4)
        {
            IpAdr1 = ipAdr1;
            IpAdr2 = ipAdr2;
            IpAdr3 = ipAdr3;
            IpAdr4 = ipAdr4;
        }
    }
}
