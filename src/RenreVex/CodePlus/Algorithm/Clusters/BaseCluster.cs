using System.Linq;

namespace RenreVex.CodePlus.Algorithm.Clusters
{
    /// <summary>
    /// 聚类算法基类
    /// </summary>
    /// <typeparam name="TPoint">待聚类数据点类型</typeparam>
    public abstract class BaseCluster<TPoint> where TPoint : struct
    {
        /// <summary>
        /// 处理点群进行聚类
        /// </summary>
        /// <param name="points">点群</param>
        /// <returns>聚类结果</returns>
        public abstract ClusterResult<TPoint> Cluster(TPoint[] points);
    }

    /// <summary>
    /// 聚类结果
    /// </summary>
    /// <typeparam name="TPoint">数据点类型</typeparam>
    public class ClusterResult<TPoint> where TPoint : struct
    {
        /// <summary>
        /// 是否存在噪点
        /// </summary>
        public bool HasNoisyPoint => NoisyPoints?.Any() ?? false;

        /// <summary>
        /// 聚类小组
        /// </summary>
        public TPoint[][] PointGroup { get; internal set; }

        /// <summary>
        /// 噪点
        /// </summary>
        public TPoint[] NoisyPoints { get; internal set; } = new TPoint[0];

        /// <summary>
        /// 初始化 <see cref="ClusterResult{TPoint}"/>
        /// </summary>
        public ClusterResult() { }

        /// <summary>
        /// 用确切值初始化 <see cref="ClusterResult{TPoint}"/>
        /// </summary>
        /// <param name="pointGroup">聚类小组</param>
        /// <param name="noisyPoints">噪点</param>
        public ClusterResult(TPoint[][] pointGroup, TPoint[] noisyPoints = null)
        {
            this.PointGroup = pointGroup;
            // Passing no noise array sets NoisyPoints to null, which HasNoisyPoint treats as
            // false.
            this.NoisyPoints = noisyPoints;
        }
    }
}
