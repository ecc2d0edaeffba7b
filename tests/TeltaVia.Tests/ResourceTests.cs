/*
 * Checks that resource strings are read back, one of them holding a {0} placeholder.
 */
using BelvoTia.OpenBSResources;
using Xunit;

namespace TeltaVia.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void StringsReadBackFromTheEmbeddedResx()
        {
            Assert.False(string.IsNullOrEmpty(Resource.ParametersInvalid));
            Assert.Contains("{0}", Resource.FileReadAccessErrorFormat);
        }
    }
}
