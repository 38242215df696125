/*
 * Checks that Brain.CopyBank over GetSetValueMock copies bank 0's values into bank 2 and leaves
 * bank 1, which holds a different value, untouched.
 */
using System.Linq;
using SolvoNia.Models;
using Xunit;

namespace SolvoNia.Tests
{
    public class DemoModeTests
    {
        [Fact]
        public void CopyingABankCopiesItsValuesInTheSimulatedUnit()
        {
            // Built as MainWindow does in demo mode.
            var brain = new Brain(new GetSetValueMock());
            brain.Banks.ElementAt(0).Input.PitchAcceleration = 11;
            brain.Banks.ElementAt(1).Input.PitchAcceleration = 22;

            brain.CopyBank(0, 2);

            Assert.Equal(11, brain.Banks.ElementAt(2).Input.PitchAcceleration);
            Assert.Equal(22, brain.Banks.ElementAt(1).Input.PitchAcceleration);
        }
    }
}
