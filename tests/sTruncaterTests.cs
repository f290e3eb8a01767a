/*
 * Checks that truncateToLength keeps strings within the length limit, joining equal head and tail
 * parts with a separator.
 */
using Xunit;

namespace DragDropTest2
{
    public class sTruncaterTests
    {
        [Fact]
        public void TruncateToLengthKeepsEqualHalvesAroundTheSeparator()
        {
            Assert.Equal("abcdefgh", sTruncater.truncateToLength("abcdefgh", 8));
            // With the default "...", (8 − 3) / 2 = 2 characters are kept per side, giving seven
            // characters.
            Assert.Equal("ab...ij", sTruncater.truncateToLength("abcdefghij", 8));
            Assert.Equal("abc--hij", sTruncater.truncateToLength("abcdefghij", 8, "--"));
            Assert.Equal("", sTruncater.truncateToLength("abcdefghij", 1));
        }
    }
}
