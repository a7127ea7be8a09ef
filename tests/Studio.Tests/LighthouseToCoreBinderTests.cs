using System.Collections.Generic;
using LighthouseStudio.Core.SerializationHelpers;
using Xunit;

namespace Studio.Tests
{
    public class LighthouseToCoreBinderTests
    {
        [Fact]
        public void AGenericTypeNamingTheOldAssemblyTwiceIsBoundToThisAssembly()
        {
            const string oldAssembly = "LighthouseStudio, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
            var argument = typeof(LighthouseToCoreBinder).FullName;
            // The old assembly name appears once for each type argument, and both occurrences must
            // be rebound, not just the first.
            var typeName = $"System.Collections.Generic.KeyValuePair`2[[{argument}, {oldAssembly}],[{argument}, {oldAssembly}]]";

            // The assembly name passed is that of the core library, so the result depends on the
            // type name alone.
            var type = new LighthouseToCoreBinder().BindToType(typeof(object).Assembly.FullName, typeName);

            Assert.Equal(typeof(KeyValuePair<LighthouseToCoreBinder, LighthouseToCoreBinder>), type);
        }
    }
}
