/*
 * Pins the algorithm helpers with small fixed inputs: DBScan labelling and grouping, KMeans
 * splitting two blobs, binary search under each match strategy, regression fitting with its error
 * measures, and value equality of points. Binary search runs over both an array and an index
 * range. The expected values are worked out by hand from the inputs.
 */
using System;
using System.Drawing;
using System.Linq;
using RenreVex.CodePlus.Algorithm;
using RenreVex.CodePlus.Algorithm.Clusters;
using Xunit;

namespace RenreVex.CodePlus.Tests
{
    public class AlgorithmTests
    {
        /// <summary>
        /// Two triples a few units apart plus an outlier; (5,5) appears twice, so the first cluster
        /// is expected to hold four members.
        /// </summary>
        static readonly Point[] DBScanPoints =
        {
            new Point(5, 5), new Point(5, 5), new Point(6, 5), new Point(5, 6),
            new Point(20, 20), new Point(21, 20), new Point(20, 21), new Point(50, 50),
        };

        [Fact]
        public void DBScanLabelsClustersAndNoiseWithDuplicatedPoints()
        {
            // Labels follow input order: clusters are numbered from 1 as they are first met and
            // noise gets 0, so the trailing outlier reads 0.
            Assert.Equal(new[] { 1, 1, 1, 1, 2, 2, 2, 0 }, DBScan.Cluster(DBScanPoints, 3, 2));
        }

        [Fact]
        public void DBScanClusterGroupsPointsAndSetsNoise()
        {
            var result = new DBScanCluster(3, 2).Cluster(DBScanPoints);

            // Group order is not pinned, so sizes are sorted before they are compared.
            Assert.Equal(new[] { 4, 3 }, result.PointGroup.Select(g => g.Length).OrderByDescending(n => n));
            Assert.Equal(new[] { new Point(50, 50) }, result.NoisyPoints);
            Assert.True(result.HasNoisyPoint);
        }

        [Fact]
        public void KMeansSplitsTwoBlobsEveryRun()
        {
            var points = new[] { (1, 1), (2, 1), (1, 2), (30, 30), (31, 30), (30, 31), (31, 31) }
                .Select(p => new PointD(p.Item1, p.Item2)).ToArray();

            // Repeated sixty times so that any run-to-run variation in the split would show up as
            // a failure.
            for (var run = 0; run < 60; run++)
            {
                var groups = new KMeansCluster(2).Cluster(points).PointGroup;
                Assert.Equal(new[] { 3, 4 }, groups.Select(g => g.Length).OrderBy(n => n));
                Assert.Contains(groups, g => g.Contains(new PointD(1, 1)) && g.Contains(new PointD(2, 1)));
            }

            // An empty input and a cluster count of 1 are both rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => KMeans.Cluster(new PointD[0], 2));
            Assert.Throws<ArgumentException>(() => KMeans.Cluster(points, 1));
        }

        /// <summary>
        /// Builds the comparer the search expects: it reports how the probed element stands against
        /// the target, so Less means the element is below it.
        /// </summary>
        static Func<int, ComparisonResult> Seek(int target) =>
            v => v == target ? ComparisonResult.Equal : v < target ? ComparisonResult.Less : ComparisonResult.Greater;

        /// <summary>
        /// Over {1,3,5,7}, target 4 has no exact match. LowerBound then gives index 1 (value 3) and
        /// UpperBound index 2 (value 5). Target 0 lies below every value, so LowerBound is -1.
        /// Target 9 lies above every value, so UpperBound is -1.
        /// </summary>
        [Theory]
        [InlineData(5, 2, 2, 2)]
        [InlineData(4, -1, 1, 2)]
        [InlineData(0, -1, -1, 0)]
        [InlineData(9, -1, 3, -1)]
        public void BinarySearchFollowsTheStrategyBelowBetweenAndAboveTheValues(int target, int exact, int lower, int upper)
        {
            var array = new[] { 1, 3, 5, 7 };
            Assert.Equal(exact, Dichotomy.BinarySearch(array, Seek(target), MatchStrategy.ExactMatch));
            Assert.Equal(lower, Dichotomy.BinarySearch(array, Seek(target), MatchStrategy.LowerBound));
            Assert.Equal(upper, Dichotomy.BinarySearch(array, Seek(target), MatchStrategy.UpperBound));

            // The range 10..13 holds the same positions as the array's indices 0..3.
            Func<int, ComparisonResult> inRange = v => Seek(target)(array[v - 10]);
            // Adding 10 maps each expected index into the range, while -1 stays -1.
            Assert.Equal(exact < 0 ? -1 : exact + 10, Dichotomy.BinarySearch(10, 13, inRange, MatchStrategy.ExactMatch));
            Assert.Equal(lower < 0 ? -1 : lower + 10, Dichotomy.BinarySearch(10, 13, inRange, MatchStrategy.LowerBound));
            Assert.Equal(upper < 0 ? -1 : upper + 10, Dichotomy.BinarySearch(10, 13, inRange, MatchStrategy.UpperBound));
        }

        [Fact]
        public void RegressionLineFitsPointsAndMeasuresErrors()
        {
            var line = new RegressionLine(new[] { new PointF(0, 1), new PointF(1, 3), new PointF(2, 5) });

            Assert.Equal(2, line.Slope, 6);
            Assert.Equal(1, line.Intercept, 6);
            Assert.Equal(7, line.GetY(3), 6);
            Assert.Equal(3, line.GetX(7), 6);
            Assert.Equal(Math.Atan(2) * 180 / Math.PI, line.GetAngle(), 6);
            var samples = new[] { new PointF(0, 2), new PointF(1, 1) };
            // The line predicts 1 and 3 at x = 0 and 1, so the residuals are 1 and -2. That gives
            // a mean absolute error of (1+2)/2 = 1.5 and a squared sum of 1+4 = 5.
            Assert.Equal(1.5, line.CalcMeanAbsoluteError(samples), 6);
            Assert.Equal(5, line.CalcSumOfSquaredResiduals(samples), 6);
            // A single point cannot fix a line, so the constructor rejects it.
            Assert.Throws<ArgumentException>(() => new RegressionLine(new[] { new PointF(0, 1) }));
        }

        [Fact]
        public void PointsCompareByValue()
        {
            Assert.Equal(new Point<int>(1, 2), new Point<int>(1, 2));
            Assert.Equal(new Point<int>(1, 2).GetHashCode(), new Point<int>(1, 2).GetHashCode());
            Assert.NotEqual(new Point<int>(1, 2), new Point<int>(2, 1));
            Assert.Equal(new PointD(1.5, 2), new PointD(1.5, 2));
            Assert.NotEqual(new PointD(1.5, 2), new PointD(1.5, 3));
        }
    }
}
