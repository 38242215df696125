/*
 * Loads the demo-mode defaults embedded in the assembly through XmlSerializer and checks them
 * against the CommonTag and BankTag enums, so that every tag has a default in the common list and
 * in each bank.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using SolvoNia.Communication;
using Xunit;

namespace SolvoNia.Tests
{
    public class DefaultValuesTests
    {
        [Fact]
        public void DemoDefaultsHoldEveryTagInThreeBanks()
        {
            XmlConfig config;
            // Read as MainWindow does in demo mode.
            using (var stream = typeof(XmlConfig).Assembly.GetManifestResourceStream("SolvoNia.File.DefaultValues.mtr"))
            {
                Assert.NotNull(stream);
                config = (XmlConfig) new XmlSerializer(typeof(XmlConfig)).Deserialize(stream);
            }

            var commonTags = Enum.GetValues(typeof(CommonTag)).Cast<CommonTag>().OrderBy(tag => tag);
            // Both sides are sorted, so order in the file doesn't matter, but a missing, extra or
            // doubled tag still fails the sequence comparison.
            Assert.Equal(commonTags, config.Common.Select(param => param.Tag).OrderBy(tag => tag));
            Assert.Equal(1, config.Common.Single(param => param.Tag == CommonTag.Version).Value);

            // Brain.LoadXmlConfiguration reads Banks[0] to Banks[2].
            var bankTags = Enum.GetValues(typeof(BankTag)).Cast<BankTag>().OrderBy(tag => tag).ToList();
            // A missing, extra or reordered bank fails here.
            Assert.Equal(new byte[] {0, 1, 2}, config.Banks.Select(bank => bank.BankNumber));
            foreach (var bank in config.Banks)
                Assert.Equal(bankTags, bank.Tags.Select(param => param.Tag).OrderBy(tag => tag));

            // A "Ut" entry would replace the unit type picked for the demo.
            Assert.DoesNotContain(config.Other, param => param.Tag == "Ut");
        }
    }
}
