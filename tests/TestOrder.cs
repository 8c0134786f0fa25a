using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("ELRALIN.Tests.HttpContextLast", "ELRALIN.Tests")]

namespace ELRALIN.Tests
{
    /// <summary>
    /// Under Mono, a test that builds an HttpContext starts System.Web's configuration system,
    /// after which the test assembly's App.config is no longer read: those tests run last.
    /// </summary>
    public class HttpContextLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName == "HttpContext" ? 1 : 0);
        }
    }
}
