/*
 * Checks that Coords converts raw X, Y and Z to game units and back again.
 */
using Xunit;
using ZenriNex.PathEditorPro.Data;

namespace ZenriNex.PathEditorPro.Tests
{
    public class CoordsTests
    {
        [Fact]
        public void GameUnitsApplyOffsetsScaleAndRounding()
        {
            var coords = new Coords(1234, 250, -500);

            Assert.Equal((523f, 25f, 500f), (coords.GameX, coords.GameY, coords.GameZ));

            coords.GameX = 523;
            coords.GameY = 30;
            coords.GameZ = 600;

            // X comes back as 1230 rather than 1234, so the round trip through game units loses
            // precision.
            Assert.Equal((1230f, 300f, 500f), (coords.X, coords.Y, coords.Z));
        }
    }
}
