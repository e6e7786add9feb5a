using System;
using System.Drawing;

namespace RenreVex.CodePlus.Algorithm
{
    /// <summary>
    /// 回归线类
    /// </summary>
    public class RegressionLine
    {
        /// <summary>
        /// 计算得出斜率
        /// </summary>
        public double Slope { get; }

        /// <summary>
        /// 计算得出截距
        /// </summary>
        public double Intercept { get; }

        /// <summary>
        /// 根据点集构造回归线对象
        /// </summary>
        /// <param name="points">点集，数量至少为 2</param>
        public RegressionLine(PointF[] points)
        {
            // At least two points are needed, but identical x values still make the slope
            // denominator zero.
            if (points == null || points.Length < 2)
            {
                throw new ArgumentException("Data can not be null or the number of data points must be at least 2.");
            }

            double sumX = 0;
            double sumY = 0;
            double sumXY = 0;
            double sumXX = 0;
            int count = points.Length;

            //计算各种和
            foreach (var point in points)
            {
                sumX += point.X;
                sumY += point.Y;
                // PointF products are computed in double, so large coordinates keep their precision.
                sumXY += (double)point.X * point.Y;
                sumXX += (double)point.X * point.X;
            }

            //求均值
            var averageX = sumX / count;
            var averageY = sumY / count;

            //根据各种和求得斜率
            Slope = (count * sumXY - sumX * sumY) / (count * sumXX - sumX * sumX);

            //根据均指、斜率求得截距
            Intercept = averageY - Slope * averageX;
        }

        /// <summary>
        /// 依据样本数据计算样本的绝对平均误差
        /// </summary>
        public double CalcMeanAbsoluteError(PointF[] points)
        {
            double result = 0;
            foreach (var point in points)
            {
                var residual = point.Y - (Slope * point.X + Intercept);
                result += Math.Abs(residual);
            }
            // An empty array gives 0/0, which is NaN.
            result /= points.Length;
            return result;
        }

        /// <summary>
        /// 依据样本数据计算样本的残差平方和
        /// </summary>
        public double CalcSumOfSquaredResiduals(PointF[] points)
        {
            double result = 0;
            foreach (var point in points)
            {
                var residual = point.Y - (Slope * point.X + Intercept);
                // Example: residuals 1 and -2 sum to 5.
                result += Math.Pow(residual, 2);
            }
            return result;
        }

        /// <summary>
        /// 根据一元线性回归方程初始化<see cref="RegressionLine"/>
        /// </summary>
        /// <param name="slope">斜率</param>
        /// <param name="intercept">截距</param>
        public RegressionLine(double slope, double intercept)
        {
            Slope = slope;
            Intercept = intercept;
        }

        /// <summary>
        /// 获取指定 x 所对应的 y
        /// </summary>
        /// <param name="x">变量</param>
        /// <returns>y</returns>
        public double GetY(double x)
        {
            return Slope * x + Intercept;
        }

        /// <summary>
        /// 获取指定 y 所对应的 x
        /// </summary>
        /// <param name="y">变量</param>
        /// <returns>x</returns>
        public double GetX(double y)
        {
            // A zero slope divides by zero, giving infinity or NaN.
            return (y - Intercept) / Slope;
        }

        /// <summary>
        /// 获取拟合直线方向与 x 轴正半轴之间的角度
        /// </summary>
        /// <returns>拟合直线方向与 x 轴正半轴之间的角度（度数）</returns>
        public double GetAngle()
        {
            // Result lies in (-90, 90) degrees; slope 1 gives 45.
            return Math.Atan(Slope) * 180 / Math.PI;
        }
    }
}
