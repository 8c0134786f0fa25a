using ELRALIN.Global;
using Xunit;

namespace ELRALIN.Tests
{
    public class GlobalTests
    {
        [Fact]
        public void ScreenTypeIsAnEnum()
        {
            Assert.True(typeof(ScreenType).IsEnum);
        }
    }
}
