using System.Linq;

namespace RenreVex.CodePlus.Algorithm.Clusters
{
    /// <summary>
    /// KMeans 聚类方法
    /// </summary>
    public class KMeansCluster : BaseCluster<PointD>
    {
        /// <summary>
        /// 初始化 <see cref="KMeansCluster"/>
        /// </summary>
        /// <param name="clusterCount">待聚类的组数</param>
        public KMeansCluster(int clusterCount)
        {
            this.ClusterCount = clusterCount;
        }

        /// <summary>
        /// 聚类组数
        /// </summary>
        public int ClusterCount { get; }

        /// <summary>
        /// 聚类方法
        /// </summary>
        /// <param name="points">待聚类点的集合</param>
        /// <returns>聚类结果</returns>
        public override ClusterResult<PointD> Cluster(PointD[] points)
        {
            // KMeans throws for fewer than two clusters or an empty point set.
            var clusterResult = KMeans.Cluster(points, this.ClusterCount);

            // KMeans has no noise, so NoisyPoints ends up null rather than empty.
            return new ClusterResult<PointD>(clusterResult.Select(ps => ps.ToArray()).ToArray());
        }
    }
}
