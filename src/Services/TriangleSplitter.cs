/*
 * Cuts a triangle along the segment p1–p2 into smaller triangles. Each edge is tested against the
 * segment with GeomService. The first crossing that lies on both the edge and the segment splits
 * the triangle at that point into two, and each half is tested again recursively. On false, the
 * result list is empty.
 */
using MelteRio.Geometry;
using MelteRio.Triangulator.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelteRio.Services
{
    public static class TriangleSplitter
    {
        public static bool IsSplit(Triangle triangle, Point p1, Point p2, out List<Triangle> result)
        {
            result = new List<Triangle>();
            // Если две точки тр-ка лежат на отрезке, то его нельзя разделить другим отрезком
            if (triangle.Points.Count(p => p.Is(p1) || p.Is(p2)) == 2)
            {
                return false;
            }

            for (var j = 0; j < triangle.Points.Length; j++)
            {
                // Edges run from the previous vertex to the current one, starting with
                // last-to-first, so all three edges are checked.
                var segmentP1 = j == 0 ? triangle.Points.Last() : triangle.Points[j - 1];
                var segmentP2 = triangle.Points[j];
                var ip = GeomService.GetIntersectionPoint(segmentP1, segmentP2, p1, p2, out int intersection);

                //Если точка разделения таугольника совпадает с точкой тр-ка
                if (triangle.Points.Any(p => p.Is(ip)))
                {
                    continue;
                }
                // Если существует пересечение
                if (intersection == 1)
                {
                    bool isOnSegment = GeomService.Contains(segmentP1, segmentP2, ip);
                    bool isOnNewSegment = GeomService.Contains(p1, p2, ip);
                    //Точка разделения должна лежать на существующем и новом отрезках
                    if (isOnSegment && isOnNewSegment)
                    {
                        // The vertex opposite the cut edge is shared by both halves, together with
                        // the crossing point.
                        var notIncludeSegmentPoint = triangle.Points.First(p => !Equals(p, segmentP1) && !Equals(p, segmentP2));
                        var newTriangles = new Triangle[] {
                            new Triangle { Points = new Point[] { segmentP1, notIncludeSegmentPoint,ip} },
                            new Triangle {Points = new Point[] { segmentP2, notIncludeSegmentPoint,ip} }
                        };
                        result.AddRange(newTriangles);
                        foreach (var newTriangle in newTriangles)
                        {
                            // A half that is cut again is replaced in the result by its own
                            // pieces.
                            if (IsSplit(newTriangle, p1, p2, out List<Triangle> trs))
                            {
                                result.RemoveAll(t => Equals(t,newTriangle));
                                result.AddRange(trs);
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
