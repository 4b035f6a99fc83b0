using System.Collections.Generic;
using System.Linq;
using Xunit;

// The unit icon list shows its data a row at a time: GetRangeData(row * perRow, perRow - 1).
public class ListExtensionsTests
{
	[Fact]
	public void PagesAListIntoRows()
	{
		var list = Enumerable.Range(1, 11).ToList();

		// Eleven items at five per row give three rows. The second argument of GetRangeData is the
		// last offset, not a count.
		Assert.Equal(3, list.GetRangeDataCount(5));
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list.GetRangeData(0, 4));
		Assert.Equal(new[] { 6, 7, 8, 9, 10 }, list.GetRangeData(5, 4));
		Assert.Equal(new[] { 11 }, list.GetRangeData(10, 4));
		Assert.Equal(0, new List<int>().GetRangeDataCount(5));
		// A row width of zero answers the item count, 11.
		Assert.Equal(11, list.GetRangeDataCount(0));
	}
}
