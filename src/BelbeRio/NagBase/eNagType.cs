/*
 * XmlSerializer writes nag kinds as "0" to "7", equal to their values. The second enum, 0 to 2,
 * has no XmlEnum names, so XmlSerializer would write its member names.
 */
using System.Xml.Serialization;
using BelbeRio.Base;

namespace BelbeRio.NagBase
{
    public enum eNagType
    {
        [XmlEnum("0")]
        None,
        [XmlEnum("1")]
        Startup,
        [XmlEnum("2")]
        StartupDetail,
        [XmlEnum("3")]
        Discount,
        [XmlEnum("4")]
        Center,
        [XmlEnum("5")]
        CenterDetail,
        [XmlEnum("6")]
        Massive,
        [XmlEnum("7")]
        Others
    }

    public enum eNagTypeOthers
    {
        None,
        Drivers,
        Componentes, //Software Components
    }
}
