/*
 * Checks BigNumber arithmetic and suffix formatting, a text that does not parse giving 0,
 * comparisons that floor to two decimals, GetMultiplier's sign, and that formatting an infinite
 * value returns.
 */
using Xunit;

namespace Game.Tests
{
    public class BigNumberTests
    {
        [Fact]
        public void ArithmeticKeepsItsValueThroughTheObscuredFieldAndFormatsWithSuffixes()
        {
            // Worked value: 1000 × 1.5 + 0.004 = 1500.004, which formats as "1.5K".
            BigNumber cash = new BigNumber("1000") * 1.5f + 0.004;
            Assert.Equal(1500.004, cash.GetValue(), 6);
            Assert.Equal("1.5K", cash.GetAmount());
            Assert.Equal("1.23M", new BigNumber(1234567).GetAmount());
            Assert.Equal("12.3", new BigNumber(12.34).GetAmount());
            Assert.Equal(0, new BigNumber("not a number").GetValue());
        }

        [Fact]
        public void ComparisonsFloorToTwoDecimalsButEqualityOfTwoNumbersIsExact()
        {
            var a = new BigNumber(1.001);
            var b = new BigNumber(1.009);
            Assert.False(a < b);
            // Both values floor to 1.00, so < is false while <= and >= hold, yet == between two
            // BigNumbers compares them exactly.
            Assert.True(a <= b && a >= b);
            Assert.False(a == b);
            Assert.True(new BigNumber(5.004) == 5.7);
            Assert.Equal(-2, BigNumber.GetMultiplier(0.05));
            Assert.Equal(2, BigNumber.GetMultiplier(-999));
            // A value that overflowed to infinity must not hang; a hang fails after 2 s.
            BigNumber overflowed = new BigNumber(double.MaxValue) * 10.0;
            // Run as a background thread so that a hang cannot keep the process alive; Join
            // returns false once the 2000 ms pass.
            var amount = new System.Threading.Thread(() => overflowed.GetAmount()) { IsBackground = true };
            amount.Start();
            Assert.True(amount.Join(2000));
        }
    }
}
