using System;

namespace RenreVex.CodePlus.Components
{
    /// <summary>
    /// 比较器
    /// </summary>
    public static class Comparator
    {
        /// <summary>
        /// 表示比较值之间的关系枚举。
        /// </summary>
        public enum CompareRelation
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
            More = 1
        }

        /// <summary>
        /// 比较 value1 与 value2 之间的大小关系，并返回比较结果
        /// </summary>
        /// <typeparam name="T">比较的数类型</typeparam>
        /// <param name="value1">比较数 1</param>
        /// <param name="value2">比较数 2</param>
        /// <returns>比较结果</returns>
        public static CompareResult<T> Compare<T>(T value1, T value2) where T : IComparable
        {
            // Equals is tried first so types whose Equals and CompareTo disagree still report
            // Equal when Equals says so; CompareTo is consulted only otherwise.
            if (value1.Equals(value2))
            {
                return new CompareResult<T>(CompareRelation.Equal, value1, value2);
            }

            var comparedValue = value1.CompareTo(value2);

            if (comparedValue == 0)
            {
                return new CompareResult<T>(CompareRelation.Equal, value1, value2);
            }

            if (comparedValue > 0)
            {
                return new CompareResult<T>(CompareRelation.More, value1, value2);
            }

            // For Less the arguments are swapped, so GreatValue always holds the larger value and
            // SmallValue the smaller whatever the argument order.
            return new CompareResult<T>(CompareRelation.Less, value2, value1);
        }

        /// <summary>
        /// 用于比较结果
        /// </summary>
        /// <typeparam name="T">比较的数类型</typeparam>
        public class CompareResult<T>
        {
            /// <summary>
            /// 返回值大小关系
            /// </summary>
            public CompareRelation Relation { get; }

            /// <summary>
            /// 较大值
            /// </summary>
            public T GreatValue { get; }

            /// <summary>
            /// 较小值
            /// </summary>
            public T SmallValue { get; }

            /// <summary>
            /// On Equal both values are kept in argument order; callers cannot tell which one was
            /// first from the result alone.
            /// </summary>
            internal CompareResult(CompareRelation relation, T greatValue, T smallValue)
            {
                this.Relation = relation;
                this.GreatValue = greatValue;
                this.SmallValue = smallValue;
            }
        }
    }
}
