/*
 * XmlSerializer writes these discount levels as the strings "0" to "9", matching each member's
 * value rather than the percentage in its name. For example, Discount_25 is written as "3".
 */
using System.Xml.Serialization;
using BelbeRio.Base;

namespace BelbeRio.NagBase
{
    public enum eAppDiscount
    {
        [XmlEnum("0")]
        None,
        [XmlEnum("1")]
        Discount_10,
        [XmlEnum("2")]
        Discount_20,
        [XmlEnum("3")]
        Discount_25,
        [XmlEnum("4")]
        Discount_40,
        [XmlEnum("5")]
        Discount_50,
        [XmlEnum("6")]
        Discount_60,
        [XmlEnum("7")]
        Discount_75,
        [XmlEnum("8")]
        Discount_80,
        [XmlEnum("9")]
        Discount_90,
    }
}
