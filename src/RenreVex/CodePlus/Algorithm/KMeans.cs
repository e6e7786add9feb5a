/*
 * Partitions PointD values into k groups by k-means: centroids start on randomly chosen input
 * points, every point joins its nearest centroid, then each centroid is replaced by its group's
 * mean and points are reassigned until a pass leaves every centroid Equal to its previous value.
 * Distances come from PointD.Distance. The returned lists are the working cluster lists
 * themselves, in centroid order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreVex.CodePlus.Algorithm
{
    /// <summary>
    /// KMeans 聚类算法
    /// </summary>
    public static class KMeans
    {
        /// <summary>
        /// 聚类
        /// </summary>
        /// <param name="points">待聚类的 Point 数组</param>
        /// <param name="k">聚类的类簇的个数</param>
        /// <returns>聚类好的 Point 集合</returns>
        public static List<List<PointD>> Cluster(PointD[] points, int k)
        {
            // Null or empty input and any k below 2 are rejected before any work.
            if (points == null || !points.Any())
            {
                throw new ArgumentException("待聚类的 Point 数组不能为空。", nameof(points));
            }

            if (k < 2)
            {
                throw new ArgumentException("KMeans 算法的聚类的个数 ≥ 2", nameof(k));
            }

            // A default-seeded Random means the same input can produce different groupings from
            // call to call.
            Random random = new Random();
            PointD[] centroids = new PointD[k];

            // Step 1: 选择初始的质心点
            var shuffledPoints = points.OrderBy(p => random.Next()).ToArray();
            for (int i = 0; i < k; i++)
            {
                // Centroids are drawn without replacement, so each starts on a different input
                // point; only a k above the point count reuses them.
                centroids[i] = shuffledPoints[i % shuffledPoints.Length];
            }

            var clusters = new List<PointD>[k];
            for (int i = 0; i < k; i++)
            {
                clusters[i] = new List<PointD>();
            }

            // Step 2: 将每个点分配到最近的簇
            foreach (var point in points)
            {
                int nearestCentroidIndex = 0;
                // Starting from centroid 0 and switching only on a strictly smaller distance gives
                // ties to the lower index.
                double minDistance = point.Distance(centroids[0]);

                for (int i = 1; i < k; i++)
                {
                    double distance = point.Distance(centroids[i]);

                    if (distance < minDistance)
                    {
                        nearestCentroidIndex = i;
                        minDistance = distance;
                    }
                }

                clusters[nearestCentroidIndex].Add(point);
            }

            // From here clusters always holds the assignment for the current centroids, so once a
            // pass changes no centroid the loop can stop without reassigning again.
            bool hasChanged = true;

            // Step 3: 迭代更新质心点
            while (hasChanged)
            {
                hasChanged = false;

                // 计算新的质心点
                for (int i = 0; i < k; i++)
                {
                    // The comparison is exact: the loop ends only when recomputing the means
                    // reproduces every centroid according to PointD.Equals.
                    PointD newCentroid = Centroid(clusters[i]);

                    if (!newCentroid.Equals(centroids[i]))
                    {
                        centroids[i] = newCentroid;
                        hasChanged = true;
                    }
                }

                // 重新分配点所属的簇
                if (hasChanged)
                {
                    // Lists are cleared and refilled rather than replaced, so the objects later
                    // returned are the ones built above.
                    for (int i = 0; i < k; i++)
                    {
                        clusters[i].Clear();
                    }

                    foreach (var point in points)
                    {
                        int nearestCentroidIndex = 0;
                        double minDistance = point.Distance(centroids[0]);

                        for (int i = 1; i < k; i++)
                        {
                            double distance = point.Distance(centroids[i]);

                            if (distance < minDistance)
                            {
                                nearestCentroidIndex = i;
                                minDistance = distance;
                            }
                        }

                        clusters[nearestCentroidIndex].Add(point);
                    }
                }
            }

            var result = new List<List<PointD>>();
            for (int i = 0; i < k; i++)
            {
                result.Add(clusters[i]);
            }
            return result;
        }

        /// <summary>
        /// Arithmetic mean of the group's coordinates, summed in double.
        /// </summary>
        private static PointD Centroid(List<PointD> points)
        {
            double sumX = 0;
            double sumY = 0;

            foreach (var point in points)
            {
                sumX += point.X;
                sumY += point.Y;
            }

            // Example: (0, 0) and (2, 4) average to (1, 2).
            double centroidX = sumX / points.Count;
            double centroidY = sumY / points.Count;

            return new PointD(centroidX, centroidY);
        }
    }
}
