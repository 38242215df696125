/*
 * Round-trips an XmlConfig through XmlSerializer and checks that enum tags are written by name,
 * not number, and that common, bank and free-form entries come back with their values.
 */
using System.IO;
using System.Xml.Serialization;
using SolvoNia.Communication;
using Xunit;

namespace SolvoNia.Tests
{
    public class XmlConfigTests
    {
        [Fact]
        public void WritesAndReadsBackTagsByName()
        {
            var config = new XmlConfig();
            config.Common.Add(new XmlConfig.CommonParam {Tag = CommonTag.ESCTelemetry, Value = 3});
            config.Banks = new System.Collections.Generic.List<XmlConfig.Bank> {new XmlConfig.Bank {BankNumber = 2}};
            // 65535 is the largest value that fits in 16 unsigned bits; it checks that the top of
            // that range survives the round trip.
            config.Banks[0].Tags.Add(new XmlConfig.BankParam {Tag = BankTag.TailGainA, Value = 65535});
            config.Other.Add(new XmlConfig.OtherParam {Tag = "Cs", Value = "2"});

            var serializer = new XmlSerializer(typeof(XmlConfig));
            var text = new StringWriter();
            serializer.Serialize(text, config);
            // With names in the file, reordering an enum's members doesn't change what a saved
            // file means.
            Assert.Contains("Tag=\"ESCTelemetry\"", text.ToString());
            var read = (XmlConfig) serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(CommonTag.ESCTelemetry, read.Common[0].Tag);
            Assert.Equal(3, read.Common[0].Value);
            Assert.Equal(2, read.Banks[0].BankNumber);
            Assert.Equal(BankTag.TailGainA, read.Banks[0].Tags[0].Tag);
            Assert.Equal(65535, read.Banks[0].Tags[0].Value);
            Assert.Equal("2", read.Other[0].Value);
        }
    }
}
