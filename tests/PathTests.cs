/*
 * Runs Path through Path.Write and Path.Read on memory streams, passing 1 as the last argument of
 * both. It checks which fields survive the round trip, how Unk1 changes what is stored, and that
 * Clone gives the copy lists of its own.
 */
using System.IO;
using Xunit;
using ZenriNex.PathEditorPro.Data;
using Path = ZenriNex.PathEditorPro.Data.Path;

namespace ZenriNex.PathEditorPro.Tests
{
    /// <summary>
    /// The file format that Open and Save rest on, and the copy that Copy Path makes.
    /// </summary>
    public class PathTests
    {
        private static byte[] Write(Path path)
        {
            var stream = new MemoryStream();
            // Disposing the writer flushes it, and ToArray still works on the closed MemoryStream.
            using (var writer = new BinaryWriter(stream))
            {
                Path.Write(writer, path, 1);
            }
            return stream.ToArray();
        }

        private static Path Read(byte[] bytes)
        {
            return Path.Read(new BinaryReader(new MemoryStream(bytes)), 1);
        }

        [Fact]
        public void WriteThenReadKeepsUnk2Unk3CoordinatesAndAnchors()
        {
            // With Unk1 set to 2, Unk2 and Unk3 are stored, unlike in the Unk1 of 1 case below.
            var path = new Path(2, 12, 5, 6);
            path.Coordinates.Add(new Coords(1, 2, 3));
            path.Anchors.Add(new Anchor(new Coords(4, 5, 6), new Coords(7, 8, 9), 10, 11, 2.5f));

            var read = Read(Write(path));

            Assert.Equal((2, 12, 5, 6), (read.Unk1, read.Id, read.Unk2, read.Unk3));
            var coords = Assert.Single(read.Coordinates);
            Assert.Equal((1f, 2f, 3f), (coords.X, coords.Y, coords.Z));
            var anchor = Assert.Single(read.Anchors);
            // Checks one value from each part of the anchor: head, tail, both points and the
            // length.
            Assert.Equal((4f, 9f, 10, 11, 2.5f), (anchor.AnchorHead.X, anchor.AnchorTail.Z, anchor.HeadPoint, anchor.TailPoint, anchor.SeqLength));
        }

        [Fact]
        public void Unk1OfOneStoresNoUnk2OrUnk3()
        {
            var bytes = Write(new Path(1, 12, 5, 6));

            // This is an empty path whose Unk1 is 1, so Unk2 and Unk3 are not written and are read
            // back as -1.
            Assert.Equal(16, bytes.Length);
            var read = Read(bytes);
            Assert.Equal((1, 12, -1, -1), (read.Unk1, read.Id, read.Unk2, read.Unk3));
        }

        [Fact]
        public void CloneHasListsOfItsOwn()
        {
            var source = new Path();
            source.Coordinates.Add(new Coords());

            // Adding to the copy must leave the source with its one coordinate and no anchors.
            var copy = (Path)source.Clone();
            copy.Coordinates.Add(new Coords());
            copy.Anchors.Add(new Anchor());

            Assert.Single(source.Coordinates);
            Assert.Empty(source.Anchors);
            Assert.Equal(2, copy.Coordinates.Count);
        }
    }
}
