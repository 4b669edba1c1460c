/*
 * Checks JsonUtility and DateTimeUtility on the loose JSON and date text the pump produces.
 */
using System;
using NetTools.Common.Utility;
using Newtonsoft.Json.Linq;
using Xunit;

namespace NetTools.Tests
{
    public class CommonTests
    {
        [Fact]
        public void JsonUtilityParsesPumpJson()
        {
            // Pairs are separated by tabs instead of commas, nan is bare, and the date uses
            // slashes and unpadded fields. The test expects nan to come back as the string NaN and
            // the date as a DateTime.
            var parsed = JsonUtility.Parse("{\"A\":1\t\"B\":nan\t\"When\":\"2024/3/1 9:05:07\"}");
            Assert.Equal(1, (int)parsed["A"]);
            Assert.Equal("NaN", (string)parsed["B"]);
            Assert.Equal(new DateTime(2024, 3, 1, 9, 5, 7), (DateTime)parsed["When"]);

            Assert.Equal(1, (int)JsonUtility.Parse("{\n\t\"A\": {\n\t\t\"B\": 1\n\t}\n}")["A"]["B"]);
            // A comma inside a string value must stay part of the value and not split the pair.
            Assert.Equal("Ferdinan, Ana", (string)JsonUtility.Parse("{\"Name\":\"Ferdinan, Ana\"}")["Name"]);

            // Blank and malformed input both give an object with no properties, not an exception.
            Assert.Empty(JsonUtility.Parse("  "));
            Assert.Empty(JsonUtility.Parse("{broken"));
        }

        [Fact]
        public void JsonUtilityRenamesProperties()
        {
            var json = JObject.Parse("{\"Old\":{\"X\":1}}");
            JsonUtility.RenameProperty(json["Old"], "New");
            Assert.Equal(1, (int)json["New"]["X"]);
            Assert.Null(json["Old"]);

            Assert.Throws<ArgumentNullException>(() => JsonUtility.RenameProperty(null, "X"));
            // A bare new JObject has no parent property to rename, so an InvalidOperationException
            // is expected.
            Assert.Throws<InvalidOperationException>(() => JsonUtility.RenameProperty(new JObject(), "X"));
        }

        [Fact]
        public void DateTimeUtilityStandardisesDates()
        {
            // Both shapes become zero-padded ISO text: 2024/3/1 9:05:07 turns into
            // 2024-03-01T09:05:07, and the one-digit seconds in 23:59:0 become 23:59:00. The
            // surrounding words are kept.
            Assert.Equal("at 2024-03-01T09:05:07 and 2023-12-31T23:59:00", DateTimeUtility.StandardiseDateTimes("at 2024/3/1 9:05:07 and 2023-12-31T23:59:0"));
            Assert.Null(DateTimeUtility.StandardiseDateTimes(null));
        }
    }
}
