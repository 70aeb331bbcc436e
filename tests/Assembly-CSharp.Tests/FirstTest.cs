/*
 * Checks that LamdaEqualityComparer compares items by a key, so Distinct keeps the first word for
 * each initial letter.
 */
using System.Linq;
using WeldaNex;
using Xunit;

public class LamdaEqualityComparerTests
{
    [Fact]
    public void DistinctKeepsOneItemPerKey()
    {
        var words = new[] { "apple", "avocado", "banana", "blueberry", "cherry" };
        var firsts = words.Distinct(new LamdaEqualityComparer<string, char>(w => w[0])).ToArray();
        Assert.Equal(new[] { "apple", "banana", "cherry" }, firsts);
    }
}
