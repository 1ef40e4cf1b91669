/*
 * Tests HeaderScope. A "values=" Range header should parse into a start and an optional end, and a
 * scope should expose the parsed range through a static property only until it is disposed.
 */
using System;
using System.Net;
using Ralralor.Sdmxsource.Extension.Util;
using Xunit;

namespace Tests.Extension
{
    public class HeaderScopeTests
    {
        [Fact]
        public void ParseHeaderStringAcceptsOneRangeOfValues()
        {
            Assert.Equal(Tuple.Create<long?, long?>(0, 99), HeaderScope.ParseHeaderString("values=0-99"));
            Assert.Equal(Tuple.Create<long?, long?>(10, null), HeaderScope.ParseHeaderString("values=10-"));
            // Several ranges, a start greater than the end, or any unit other than values all
            // yield null.
            Assert.Null(HeaderScope.ParseHeaderString("values=0-9,20-29"));
            Assert.Null(HeaderScope.ParseHeaderString("values=5-2"));
            Assert.Null(HeaderScope.ParseHeaderString("bytes=0-9"));
        }

        [Fact]
        public void ScopeSetsRangeFromHeaderAndDisposeClearsIt()
        {
            var headers = new WebHeaderCollection();
            headers[HttpRequestHeader.Range] = "values=3-7";
            using (new HeaderScope(headers))
            {
                Assert.Equal(Tuple.Create<long?, long?>(3, 7), HeaderScope.Range);
            }

            Assert.Null(HeaderScope.Range);
        }
    }
}
