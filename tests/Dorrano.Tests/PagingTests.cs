/*
 * Checks the ranges PagingClass.paging builds: both bounds are inclusive, the last page ends at
 * the item count, and zero items give no pages.
 */
using System.Linq;
using Dorrano.Models;
using Xunit;

namespace Dorrano.Tests
{
    public class PagingTests
    {
        [Fact]
        public void Pages_have_inclusive_bounds_and_the_last_holds_the_rest()
        {
            var pages = PagingClass.paging(10, 3).Select(p => (p.startindex, p.endindex));

            Assert.Equal(new[] { (0, 3), (4, 7), (8, 9) }, pages);
            Assert.Empty(PagingClass.paging(0, 3));
        }
    }
}
