/*
 * Describes a configuration shaped for XmlSerializer with three parts. Common parameters pair a
 * ushort value with a CommonTag, and banks are numbered groups of ushort values keyed by BankTag.
 * Other holds free string tag/value pairs. Members marked XmlAttribute are written as attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SolvoNia.Communication;

namespace SolvoNia
{
    [System.Serializable]
    public class XmlConfig
    {
        #region Costruttore

        public XmlConfig()
        {
            // Common and Other start empty, but Banks stays null, so code that adds banks must
            // create that list first.
            Common = new List<CommonParam>();
            Other = new List<OtherParam>();
        }
        #endregion
        #region Classe CommonParam
        [System.Serializable]
        public class CommonParam
        {
            [XmlAttribute]
            public ushort Value { get; set; }

            [XmlAttribute]
            public CommonTag Tag { get; set; }
        }
        #endregion
        #region Classe BankParam
        [System.Serializable]
        public class BankParam
        {
            [XmlAttribute]
            public ushort Value { get; set; }

            [XmlAttribute]
            public BankTag Tag { get; set; }
        }
        #endregion
        #region Classe Bank
        public class Bank
        {
            public Bank()
            {
                // Creating Tags here means a new bank can take parameters without a null check.
                Tags = new List<BankParam>();
            }

            [XmlAttribute]
            public byte BankNumber { get; set; }


            public List<BankParam> Tags { get; set; }
        }


        [System.Serializable]
        public class OtherParam
        {
            [XmlAttribute]
            public string Value { get; set; }

            [XmlAttribute]
            public string Tag { get; set; }

        }
        #endregion

        #region Proprietà

        public List<CommonParam> Common { get; set; }

        public List<Bank> Banks { get; set; }

        public List<OtherParam> Other { get; set; }

        #endregion


    }
}
