using System.Collections.Generic;

using Xunit;

namespace BelroNo.ApplicationEnvironment.Tests
{
    /// <summary>
    /// Reading an object's properties by name.
    /// </summary>
    public class PropertyAccessTests
    {
        private class Owner
        {
            public string? Name { get; set; } = "owner";

            public int Count { get; set; } = 3;

            public string? Empty { get; set; }
        }

        /// <summary>
        /// Values of a snapshot come back as strings, one-element arrays or typed, missing and
        /// null ones as the default.
        /// </summary>
        [Fact]
        public void ReadsPropertiesByName()
        {
            Owner owner = new Owner();
            PropertyAccess access = new PropertyAccess(owner);
            owner.Name = "changed";

            Assert.Equal("Properties", access.Description);
            Assert.Equal("owner", access.GetStringValue("Name", "none"));
            Assert.Equal("3", access.GetStringValue("Count", "none"));
            Assert.Equal("none", access.GetStringValue("Empty", "none"));
            Assert.Equal("none", access.GetStringValue("Missing", "none"));
            Assert.Equal(new[] { "owner" }, access.GetStringValues("Name", new[] { "none" }));
            Assert.Equal(new[] { "none" }, access.GetStringValues("Empty", new[] { "none" }));
            Assert.Equal(3, access.GetValue("Count", 0));
        }

        /// <summary>
        /// GetValue gives the default for a missing key, a stored null and any type but the exact one.
        /// </summary>
        [Fact]
        public void GetValueGivesTheDefaultUnlessTheTypeIsExact()
        {
            PropertyAccess access = new PropertyAccess(new Owner());

            Assert.Equal(-1L, access.GetValue("Count", -1L));
            Assert.Null(access.GetValue<object?>("Name", null));
            Assert.Equal("none", access.GetValue("Empty", "none"));
            Assert.Equal(-1, access.GetValue("Missing", -1));
        }

        /// <summary>
        /// An owner with an indexer still gives its plain properties.
        /// </summary>
        [Fact]
        public void PassesIndexersOver()
        {
            PropertyAccess access = new PropertyAccess(new List<int> { 1, 2 });

            Assert.Equal(2, access.GetValue("Count", 0));
        }
    }
}
