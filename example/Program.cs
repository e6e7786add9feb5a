/*
 * Runs a short console demo of the library. It clusters seven points with DBScan and KMeans, fits
 * a regression line, feeds three strings through a waiter task queue and runs one job on the
 * library's thread pool. It then prints string and byte helper results. Each threaded step blocks
 * on an event that its handler signals, with a five-second cap, so its output appears before the
 * next step starts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using RenreVex.CodePlus;
using RenreVex.CodePlus.Algorithm;
using RenreVex.CodePlus.Algorithm.Clusters;
using RenreVex.CodePlus.Components;
using RenreVex.CodePlus.Threading;

// Two tight triples near (5,5) and (20,20) plus a lone (50,50), the layout the DBScan tests expect
// to give two clusters and one noise point.
var points = new[] { new Point(5, 5), new Point(6, 5), new Point(5, 6), new Point(20, 20), new Point(21, 20), new Point(20, 21), new Point(50, 50) };
var dbscan = new DBScanCluster(3, 2).Cluster(points);
Console.WriteLine($"DBScan: {dbscan.PointGroup.Length} clusters, noise {string.Join(" ", dbscan.NoisyPoints)}");

var kmeans = new KMeansCluster(2).Cluster(points.Select(p => new PointD(p.X, p.Y)).ToArray());
foreach (var group in kmeans.PointGroup)
{
    Console.WriteLine("KMeans group: " + string.Join(" ", group.Select(p => $"({p.X},{p.Y})")));
}

var line = new RegressionLine(new[] { new PointF(0, 1), new PointF(1, 3), new PointF(2, 5) });
// The three points lie on y = 2x + 1, so y(10) prints 21.
Console.WriteLine($"Regression: y = {line.Slope}x + {line.Intercept}, y(10) = {line.GetY(10)}, angle {line.GetAngle():F1}");

var done = new CountdownEvent(3);
// The countdown lets the main thread wait for all three handler calls before the using block
// disposes the queue.
using (var queue = new WaiterTaskQueue<string>(s => { Console.WriteLine("Queue handled " + s); done.Signal(); }))
{
    queue.Join("first");
    queue.Join("second");
    queue.Join("third");
    done.Wait(5000);
}

// Fully qualified because System.Threading, imported above, has its own ThreadPool.
var pool = new RenreVex.CodePlus.Threading.ThreadPool(2, 200);
var job = new TaskDelegation(() => Console.WriteLine("ThreadPool job ran on thread " + Thread.CurrentThread.ManagedThreadId));
var finished = new ManualResetEventSlim();
job.Completed += (s, e) => { Console.WriteLine("ThreadPool job completed: " + e.Status); finished.Set(); };
pool.Run(job);
finished.Wait(5000);

Console.WriteLine("MD5 of \"abc\": " + "abc".GetMD5String());
Console.WriteLine("CutString: " + string.Join(", ", "x]y[z]w[v]".CutString("[", "]")));
// Padding two bytes to four with 0xFF prints 0xFF,0xFF,0x01,0x02 in the comma-separated 0x format
// the byte tests pin.
Console.WriteLine("Bytes padded: " + new byte[] { 1, 2 }.PadLeft(4, 0xFF).ToHexCodeString());
