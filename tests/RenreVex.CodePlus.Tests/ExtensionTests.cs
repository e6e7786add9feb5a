/*
 * Covers the extension helpers on strings, bytes, files, sequences, dictionaries, tasks, enums and
 * points, asserting outputs for small hand-made inputs. The expected strings and arrays fix exact
 * formats, such as hex letter case, separators and padding. A change to any helper's output shape
 * therefore shows up as a failure here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace RenreVex.CodePlus.Tests
{
    public class ExtensionTests
    {
        /// <summary>
        /// Lowercase hex digest used as the reference for each MD5 check in this class; the
        /// upper-case form is derived from it where a helper returns upper case.
        /// </summary>
        const string AbcMd5 = "900150983cd24fb0d6963f7d28e17f72";

        [Fact]
        public void StringHashingAndHex()
        {
            Assert.Equal(AbcMd5, "abc".GetMD5String());
            // The raw hex text is lowered before it is compared with the lowercase reference.
            Assert.Equal(AbcMd5, BytesExtensions.ToHexString("abc".GetMD5()).ToLowerInvariant());
            Assert.Equal(new byte[] { 0x61, 0x62, 0x63 }, "abc".GetBytes());
            // Hex parsing accepts both letter cases.
            Assert.Equal(new byte[] { 0x0A, 0xFF }, "0aFF".HexStringToBytes());
        }

        [Fact]
        public void StringCutting()
        {
            Assert.Equal("b", "a[b]c".MiddleExcerpt("[", "]"));
            // A missing closing marker gives an empty string rather than the rest of the text.
            Assert.Equal("", "a[b".MiddleExcerpt("[", "]"));
            // The leading ] has no opening [ before it and is skipped, so only z and v are cut
            // out.
            Assert.Equal(new[] { "z", "v" }, "x]y[z]w[v]".CutString("[", "]"));
            // With the same marker on both sides, the ## between a and b closes one piece and
            // opens the next.
            Assert.Equal(new[] { "a", "b" }, "#a##b#".CutString("#", "#"));
            // Each opening [ pairs with the next ], so matches may overlap: from index 0 the piece
            // is a[b, and from index 2 it is b.
            Assert.Equal(new[] { "a[b", "b" }, "[a[b]".MatchByPrefixAndSuffix("[", "]"));
        }

        [Fact]
        public void StringShaping()
        {
            // The last piece holds the remainder when the length does not divide evenly.
            Assert.Equal(new[] { "ab", "cd", "e" }, "abcde".Slice(2));
            // The separator goes between each two-character block but not after the last one.
            Assert.Equal("ab-cd-ef", "abcdef".IsometricInsert(2, "-"));
            Assert.Equal("ababab", "ab".Times(3));
            Assert.Equal("xxx", 'x'.Times(3));
            Assert.Equal("1 or 2", "a or b".Replace(new Dictionary<string, string> { ["a"] = "1", ["b"] = "2" }));
            Assert.Equal("a,b", new[] { "a", "b" }.Join(","));
#pragma warning disable CS0618
            Assert.Equal("a+b", new[] { "a", "b" }.Combine("+"));
#pragma warning restore CS0618
        }

        [Fact]
        public void WildcardsAndXml()
        {
            // Matching ignores case, ? stands for one character and * for any run of characters.
            Assert.True("Report-2024.txt".MatchByWildcard("report-????.*"));
            // The pattern must cover the whole name, so a trailing .bak defeats *.txt.
            Assert.False("report.txt.bak".MatchByWildcard("*.txt"));

            var root = XElement.Parse("<root><item id='1' idx='2' name='n'/><itemList/><other/></root>");
            var item = root.Element("item");
            Assert.Equal(new[] { "item", "itemList" }, EnumerableNames(root.MatchElementsWithWildcard("item*")));
            Assert.Equal(new[] { "id", "idx" }, EnumerableNames(item.MatchAttributesWithWildcard("id*")));
            // Tracing lists the object and then each ancestor up to the root, nearest first.
            Assert.Equal(new XObject[] { item.Attribute("id"), item, root }, item.Attribute("id").Tracing());
            Assert.Equal("root/item/id", item.Attribute("id").GetPath("/"));
        }

        /// <summary>
        /// Pulls local names out of the mixed elements and attributes that the wildcard helpers
        /// return.
        /// </summary>
        static IEnumerable<string> EnumerableNames(IEnumerable<XObject> objects)
        {
            foreach (var o in objects)
                yield return o is XElement e ? e.Name.LocalName : ((XAttribute)o).Name.LocalName;
        }

        [Fact]
        public void Bytes()
        {
            var data = new byte[] { 1, 255 };
            Assert.Equal("0x01,0xFF", data.ToHexCodeString());
            Assert.Equal("01FF", data.ToHexString());
            // The format is applied to each byte in decimal, giving 1 and 255, each followed by a
            // space.
            Assert.Equal("1 255 ", data.ToHexString("{0} "));
            Assert.Equal("Af8=", data.ToBase64String());
            Assert.Equal("abc", "abc".GetBytes().EncodeToString());
            Assert.Equal("abc".GetMD5(), "abc".GetBytes().GetMD5());
            // Without an argument the byte digest text is upper case; passing false gives lower
            // case.
            Assert.Equal(AbcMd5.ToUpperInvariant(), "abc".GetBytes().GetMD5String());
            Assert.Equal(AbcMd5, "abc".GetBytes().GetMD5String(false));
            // 200 + 100 = 300, which wraps to 300 - 256 = 44 in a byte.
            Assert.Equal(44, new byte[] { 200, 100 }.CheckSum());
            Assert.Equal(new byte[] { 0xFF, 0xFF, 1, 255 }, data.PadLeft(4, 0xFF));
            Assert.Equal(new byte[] { 1, 255, 0, 0 }, data.PadRight(4));
            // Padding to a length not above the current one returns the data unchanged.
            Assert.Equal(data, data.PadLeft(1));
            Assert.Equal(data, data.PadRight(2));
        }

        [Fact]
        public void FileMd5MatchesTheBytesMd5ForSmallAndLargeFiles()
        {
            var path = Path.GetTempFileName();
            try
            {
                // An 11 MiB buffer filled from a seeded Random holds the same content on every
                // run.
                var content = new byte[11 * 1024 * 1024];
                new Random(1).NextBytes(content);
                File.WriteAllBytes(path, content);
                var file = new FileInfo(path);

                // All three file routes must agree with the in-memory digest.
                Assert.Equal(content.GetMD5(), file.GetMD5());
                Assert.Equal(content.GetMD5(), file.GetMD5ForSmallFile());
                Assert.Equal(content.GetMD5(), file.GetMD5ForLargeFile());
            }
            finally
            {
                // Deletes the temp file even when an assertion fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void Sequences()
        {
            var items = new[] { 1, 2, 3, 4, 5 };
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 } }, items.Slice(2));
            // Balancing five items into four groups yields groups of 2, 2 and 1 and an empty
            // group.
            Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 }, new int[0] }, items.Balance(4));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, items.Merge(new[] { 6 }));
            Assert.True(items.StartWith(new[] { 1, 2 }));
            Assert.False(items.StartWith(new[] { 2 }));
            // A prefix longer than the sequence never matches.
            Assert.False(new[] { 1 }.StartWith(items));

            var abab = new[] { 'a', 'b', 'a', 'b', 'a', 'c' };
            // The first try at index 0 matches a, b, a and then fails on b against c, so the
            // search must restart and find the match at index 2.
            Assert.Equal(2, abab.IndexOf(new[] { 'a', 'b', 'a', 'c' }));
            Assert.Equal(-1, abab.IndexOf(new[] { 'c', 'a' }));
            Assert.Equal(2, new List<char>(abab).IndexOf((IEnumerable<char>)new List<char> { 'a', 'b', 'a', 'c' }));
            // Each run between a 1 and the next 2 comes back without its markers, and the leading
            // 0 outside any pair is dropped.
            Assert.Equal(new[] { new byte[] { 7 }, new byte[] { 8, 9 } },
                new byte[] { 0, 1, 7, 2, 1, 8, 9, 2 }.MatchByPrefixAndSuffix(new byte[] { 1 }, new byte[] { 2 }));

            var queue = new Queue<int>(items);
            // Discarding with 2 from a queue of 1 to 5 returns the last two items.
            Assert.Equal(new[] { 4, 5 }, queue.Discard(2));
            Assert.Equal(new List<object> { "a", 1 }, ArrayExtensions.ToList<object>(new object[] { "a", 1 }));
        }

        [Fact]
        public void Dictionaries()
        {
            var dict = new Dictionary<string, string> { ["a"] = "1", ["b"] = null, ["c"] = "3", ["d"] = "4" };
            Assert.True(dict.ContainsKeyAndValueNotNull("a"));
            Assert.False(dict.ContainsKeyAndValueNotNull("b"));
            Assert.False(dict.ContainsKeyAndValueNotNull("x"));
            // A key that is present but holds null falls back to the default, just like a missing
            // key.
            Assert.Equal("2", dict.GetValue("b", "2"));
            Assert.Equal("1", dict.GetValue("a", "9"));
            Assert.Equal("5", dict.GetValue("e", "5"));
            // GetValue also stores the default for a missing key, so e can now be read through the
            // indexer.
            Assert.Equal("5", dict["e"]);

            // Keys absent from the dictionary, such as x, are ignored.
            dict.RemoveFromKeys(new[] { "a", "x" });
            Assert.Equal(new[] { "b", "c", "d", "e" }, dict.Keys);
            // Keeps only the listed keys and removes the rest.
            dict.RemoveOutsideKeys(new[] { "c", "e" });
            Assert.Equal(new[] { "c", "e" }, dict.Keys);
        }

        [Fact]
        public void WaitResultCallsBackWithStatusAndValue()
        {
            var results = new List<(TaskStatus, int)>();
            var done = new CountdownEvent(2);
            Task.FromResult(7).WaitResult((status, value) => { lock (results) results.Add((status, value)); done.Signal(); });
            Task.FromException<int>(new Exception("x")).WaitResult((status, value) => { lock (results) results.Add((status, value)); done.Signal(); });

            Assert.True(done.Wait(10000));
            Assert.Contains((TaskStatus.RanToCompletion, 7), results);
            // A faulted task still calls back, with its status and the default value 0.
            Assert.Contains((TaskStatus.Faulted, 0), results);
        }

        [Fact]
        public void ToEnumAndWith()
        {
            Assert.Equal(DayOfWeek.Friday, "Friday".ToEnum<DayOfWeek>());
            // Text that names no enum member falls back to the given default.
            Assert.Equal(DayOfWeek.Monday, "Someday".ToEnum(DayOfWeek.Monday));
            // With runs the action on the object and returns that same object, so Count can be
            // read straight off it.
            Assert.Equal(3, new List<int>().With(l => l.AddRange(new[] { 1, 2, 3 })).Count);
        }

        [Fact]
        public void PointDistanceAndNeighbours()
        {
            Assert.Equal(5, new PointD(0, 0).Distance(new PointD(3, 4)));
            Assert.Equal(5, new Point(0, 0).Distance(new Point(3, 4)));
            Assert.Equal(5, new PointF(0, 0).Distance(new PointF(3, 4)), 5);

            // These cases pin the neighbour rule at the edges of range 2, for whole and for
            // fractional points.
            Assert.True(new Point(0, 0).IsNeighborPoint(new Point(-2, -2), 2));
            Assert.True(new Point(0, 0).IsNeighborPoint(new Point(2, 0), 2));
            Assert.False(new Point(0, 0).IsNeighborPoint(new Point(2, 2), 2));
            Assert.True(new PointF(0, 0).IsNeighborPoint(new PointF(1.5f, 1.5f), 2));
            Assert.False(new PointF(0, 0).IsNeighborPoint(new PointF(2, 0), 2));
        }
    }
}
