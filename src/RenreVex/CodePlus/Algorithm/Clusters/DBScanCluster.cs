/*
 * Groups System.Drawing.Point values with DBScan.Cluster, which yields one label per input index,
 * and reshapes those labels into a ClusterResult: label 0 becomes NoisyPoints and each positive
 * label becomes one inner array of PointGroup.
 */
using System.Collections.Generic;
using System.Linq;

namespace RenreVex.CodePlus.Algorithm.Clusters
{
    /// <summary>
    /// DBScan 聚类算法实现
    /// </summary>
    public class DBScanCluster : BaseCluster<System.Drawing.Point>
    {
        /// <summary>
        /// 初始化 <see cref="DBScanCluster"/> 类型
        /// </summary>
        /// <param name="minimumPoints">最少聚类点个数</param>
        /// <param name="epsilon">邻域半径</param>
        public DBScanCluster(int minimumPoints, int epsilon)
        {
            this.MinimumPoints = minimumPoints;
            this.Epsilon = epsilon;
        }

        /// <summary>
        /// 最少聚类点个数
        /// </summary>
        public int MinimumPoints { get; }

        /// <summary>
        /// 邻域半径
        /// </summary>
        public int Epsilon { get; }

        /// <summary>
        /// 进行聚类
        /// </summary>
        /// <param name="points">待聚类点的集合</param>
        /// <returns>聚类结果</returns>
        public override ClusterResult<System.Drawing.Point> Cluster(System.Drawing.Point[] points)
        {
            ClusterResult<System.Drawing.Point> result = new ClusterResult<System.Drawing.Point>();
            // Labels line up with points by index, and each is 0 for noise or a cluster id from 1
            // up, since DBScan.Cluster leaves no point at -1.
            var pointLabels = DBScan.Cluster(points, this.MinimumPoints, this.Epsilon).ToList();

            // One empty list per distinct label is made first, so the indexer in the loop below
            // always finds its key.
            var groupDict = pointLabels.Distinct().ToDictionary(i => i, i => new List<System.Drawing.Point>());

            for (int i = 0; i < points.Length; i++)
            {
                var label = pointLabels[i];
                var p = points[i];
                groupDict[label].Add(p);
            }

            // With no noise this branch is skipped and NoisyPoints keeps its empty-array default
            // rather than null.
            if (groupDict.TryGetValue(0, out var noisyPoints))
            {
                result.NoisyPoints = noisyPoints.ToArray();
                groupDict.Remove(0);
            }

            result.PointGroup = groupDict.Values.Select(v => v.ToArray()).ToArray();

            return result;
        }
    }
}
