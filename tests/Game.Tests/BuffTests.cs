/*
 * Checks that BuffData keeps each property's values in the order added, gives null for a property
 * never set, and gives an empty list after Clear.
 */
using System.Linq;
using Xunit;

public class BuffTests
{
    [Fact]
    public void BuffDataCollectsValuesPerPropertyAndClearKeepsUnsetPropertiesNull()
    {
        var data = new BuffData();
        data.AddValue(1, "5");
        data.AddValue(1, "2.5");

        Assert.Equal(new[] { "5", "2.5" }, data.GetValueListStr(1).ToArray());
        Assert.Null(data.GetValueListStr(2));

        data.Clear();
        Assert.Empty(data.GetValueListStr(1));
    }
}
