using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreVex.CodePlus.Algorithm
{
    /// <summary>
    /// DBScan 聚类算法
    /// </summary>
    public class DBScan
    {
        /// <summary>
        /// DBScan聚类算法
        /// </summary>
        /// <param name="points">数据集</param>
        /// <param name="minPts">聚类有效点数最小阀值</param>
        /// <param name="eps">邻域半径</param>
        /// <returns>类簇集合</returns>
        public static int[] Cluster(Point[] points, int minPts, int eps)
        {
            // Labels run in parallel with points: -1 unvisited, 0 noise, 1 and up cluster ids.
            int pointsCount = points.Length;
            int[] labels = new int[pointsCount];
            int clusterId = 0;
            for (var i = 0; i < pointsCount; i++)
            {
                // 未标记的标为-1，噪声点标为0，距离足够近的标为类簇号
                labels[i] = -1;
            }

            for (var i = 0; i < pointsCount; i++)
            {
                var p = points[i];
                if (labels[i] != -1)
                {
                    // 该点已经分配到某个类簇，或者已确定为噪声点
                    continue;
                }
                // 计算该点的邻域
                var neighbors = GetNeighbors(points, p, eps);
                // The neighbourhood includes the point itself, so minPts counts it; with minPts 3
                // a point needs two others within eps.
                if (neighbors.Count < minPts)
                {
                    // 计算该点的邻域密度，若不足最小聚类有效点数，则标记为0，认为是噪声点
                    labels[i] = 0;
                    continue;
                }

                // 分配类簇号
                clusterId++;
                // 标记类簇号
                labels[i] = clusterId;
                // neighbors is grown in place by ExpandCluster, so the list passed here is
                // modified.
                ExpandCluster(points, labels, p, neighbors, clusterId, eps, minPts);
            }
            return labels;
        }


        /// <summary>
        /// DBScan 扩充类簇
        /// </summary>
        /// <param name="points">对象集</param>
        /// <param name="labels">类簇集合</param>
        /// <param name="p">当前簇的随机点对象</param>
        /// <param name="neighbors">当前簇的随机点对象邻域内的对象集合</param>
        /// <param name="clusterId">类簇号</param>
        /// <param name="eps">邻域的给定半径</param>
        /// <param name="minPts">聚类有效点数最小阀值</param>
        public static void ExpandCluster(Point[] points, int[] labels, Point p, List<Point> neighbors, int clusterId, int eps, int minPts)
        {
            // Count is re-read on every pass because AddRange appends while iterating; this is
            // what lets the cluster keep spreading.
            for (var i = 0; i < neighbors.Count; i++)
            {
                var np = neighbors[i];
                // Every index that holds an equal Point is visited, so duplicate coordinates all
                // join the same cluster.
                for (var j = Array.IndexOf(points, np); j != -1; j = Array.IndexOf(points, np, j + 1))
                {
                    var label = labels[j];
                    if (label == -1)
                    {
                        // 若当前领域的点未被探索，则将其加入类簇
                        labels[j] = clusterId;
                        // 计算当前领域点对象的邻域
                        var nextNeighbors = GetNeighbors(points, np, eps);
                        // Only core points, with at least minPts neighbours, extend the frontier;
                        // border points join but stop growth.
                        if (nextNeighbors.Count >= minPts)
                        {
                            // Neighbours already labelled are appended again but skipped when
                            // reached, so the list can hold duplicates.
                            neighbors.AddRange(nextNeighbors);
                        }
                        continue;
                    }

                    // Noise from an earlier pass is relabelled as a border point of this cluster
                    // without expanding from it.
                    if (label == 0)
                    {
                        // 若该点之前是边界点，则将其加入类簇
                        labels[j] = clusterId;
                    }
                }
            }
        }


        /// <summary>
        /// DBScan 获取点 p 的邻域
        /// </summary>
        /// <param name="points">区域内的数据集</param>
        /// <param name="p">邻域的中心点</param>
        /// <param name="eps">邻域半径</param>
        /// <returns>点 p 邻域内的对象集</returns>
        public static List<Point> GetNeighbors(Point[] points, Point p, int eps)
        {
            var result = new List<Point>();
            for (var i = 0; i < points.Length; i++)
            {
                var np = points[i];
                // The neighbour test is PointExtensions.IsNeighborPoint; the result includes p
                // itself when it lies in points.
                if (p.IsNeighborPoint(np, eps))
                {
                    result.Add(np);
                }
            }
            return result;
        }

        /// <summary>
        /// 计算两个点之间的几何距离
        /// </summary>
        /// <param name="p">几何点对象</param>
        /// <param name="q">几何点对象</param>
        /// <returns>两个点之间的几何距离</returns>
        public static double Distance(Point p, Point q)
        {
            // Integer differences are squared as int, so very large coordinates can overflow
            // before the square root; for (0,0) and (3,4) the result is 5.
            var dx = p.X - q.X;
            var dy = p.Y - q.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
