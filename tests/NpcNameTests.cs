/*
 * Expects the tests' list to give path 7 the names Alice and Bob, and to give path 8 none.
 */
using System;
using Xunit;
using ZenriNex.PathEditorPro.Properties;
using Path = ZenriNex.PathEditorPro.Data.Path;

namespace ZenriNex.PathEditorPro.Tests
{
    /// <summary>
    /// NPC names from the tests' own NpcList.txt, and the search that Find runs on them.
    /// </summary>
    public class NpcNameTests
    {
        [Fact]
        public void NamesComeFromTheListInOrderOrAreUnknown()
        {
            var path = new Path(3, 7, -1, -1);

            Assert.Equal("Alice, Bob", path.NpcName);
            Assert.Equal("Alice" + Environment.NewLine + "Bob", path.NpcNameNL);

            // Changing only the Id switches the names, so they are not fixed when the path is
            // built.
            path.Id = 8;
            Assert.Equal(Resources.NpcListUnknown, path.NpcName);
        }

        [Fact]
        public void ContainsTextMatchesIdAndNpcNameButNotTheUnknownText()
        {
            var walked = new Path(3, 312, -1, -1);
            var unknown = new Path();

            // 312 contains "12", so the id matches as text; "aRo" must match a name listed for 312
            // regardless of case.
            Assert.True(walked.ContainsText("12"));
            Assert.True(walked.ContainsText("aRo"));
            Assert.False(walked.ContainsText("Bob"));
            // A path with no listed NPC does not match on the unknown placeholder text.
            Assert.False(unknown.ContainsText(Resources.NpcListUnknown));
            Assert.False(walked.ContainsText(""));
        }
    }
}
