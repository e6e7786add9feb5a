/*
 * Binary search over a sorted array or an integer range, driven by a caller comparer that reports
 * how each probed candidate stands against the target: Less moves the search right, Greater moves
 * it left and Equal ends it. When nothing compares Equal, MatchStrategy chooses between -1, the
 * nearest candidate below the target and the nearest above it, with -1 when that side runs off the
 * end.
 */
using System;

namespace RenreVex.CodePlus.Algorithm
{
    /// <summary>
    /// 表示比较关系的枚举
    /// </summary>
    public enum ComparisonResult
    {
        /// <summary>
        /// 小于
        /// </summary>
        Less = -1,
        
        /// <summary>
        /// 等于
        /// </summary>
        Equal = 0,
        
        /// <summary>
        /// 大于
        /// </summary>
        Greater = 1
    }
    
    /// <summary>
    /// 表示匹配策略的枚举
    /// </summary>
    public enum MatchStrategy
    {
        /// <summary>
        /// 精确匹配
        /// </summary>
        ExactMatch,
        
        /// <summary>
        /// 下界匹配
        /// </summary>
        LowerBound,
        
        /// <summary>
        /// 上界匹配
        /// </summary>
        UpperBound
    }

    
    /// <summary>
    /// 二分法
    /// </summary>
    public class Dichotomy
    {
        /// <summary>
        /// 在有序数组中二分查找
        /// </summary>
        /// <typeparam name="T">数组项类型</typeparam>
        /// <param name="array">有序数组</param>
        /// <param name="comparer">比较方法</param>
        /// <param name="strategy">匹配策略</param>
        /// <returns>符合匹配策略的对象，未找到则返回 -1</returns>
        public static int BinarySearch<T>(T[] array, Func<T, ComparisonResult> comparer, MatchStrategy strategy)
        {
            var left = 0;
            var right = array.Length - 1;
            var midPosition = -1;
            while (right >= left)
            {
                var mid = left + (right - left) / 2;
                var result = comparer(array[mid]);
                // With duplicates this returns whichever matching index is probed first, not
                // necessarily the first one.
                if (result == ComparisonResult.Equal)
                {
                    midPosition = mid;
                    break;
                }

                if (result == ComparisonResult.Less)
                {
                    left = mid + 1;
                    continue;
                }

                right = mid - 1;
            }

            // On a miss the loop ends with right == left - 1, where right is the last element that
            // compared Less and left is the first that compared Greater.
            if (midPosition != -1)
            {
                return midPosition;
            }

            // 找不到匹配的值
            switch (strategy)
            {
                case MatchStrategy.ExactMatch:
                    return -1;
                case MatchStrategy.LowerBound:
                    // Example: {1, 3, 5} seeking 4 probes 3 (Less, left=2), then 5 (Greater,
                    // right=1), so LowerBound returns 1 (the 3) and UpperBound returns 2 (the 5);
                    // seeking 0 drives right to -1, reported as -1.
                    if (right < 0)
                    {
                        return -1;
                    }

                    return right;
                // Covers UpperBound and any other value; a target above every element leaves left
                // at Length, reported as -1, and an empty array gives -1 under every strategy.
                default:
                    if (left >= array.Length)
                    {
                        return -1;
                    }

                    return left;
            }
        }
        
        /// <summary>
        /// 在有序范围内查找
        /// </summary>
        /// <param name="min">搜索范围下界</param>
        /// <param name="max">搜索范围上界</param>
        /// <param name="comparer">比较方法</param>
        /// <param name="strategy">匹配策略</param>
        /// <returns>符合匹配策略的对象，未找到则返回 -1</returns>
        public static int BinarySearch(int min, int max, Func<int, ComparisonResult> comparer, MatchStrategy strategy)
        {
            // Same search over the integers min..max inclusive, with the comparer given the
            // candidate value itself instead of an array element.
            var left = min;
            var right = max;
            var midPosition = -1;
            while (right >= left)
            {
                // Written as left plus half the span so that left + right cannot overflow int on
                // wide ranges.
                var mid = left + (right - left) / 2;
                var result = comparer(mid);
                if (result == ComparisonResult.Equal)
                {
                    midPosition = mid;
                    break;
                }

                if (result == ComparisonResult.Less)
                {
                    left = mid + 1;
                    continue;
                }

                right = mid - 1;
            }

            if (midPosition != -1)
            {
                return midPosition;
            }

            // 找不到匹配的值
            switch (strategy)
            {
                case MatchStrategy.ExactMatch:
                    return -1;
                case MatchStrategy.LowerBound:
                    // Here the run-off bounds are min and max rather than 0 and Length - 1.
                    if (right < min)
                    {
                        return -1;
                    }

                    return right;
                default:
                    if (left >= max + 1)
                    {
                        return -1;
                    }

                    return left;
            }
        }
    }
}
