/*
 * Refines a triangulation against a set of closed polygon contours and then keeps only the
 * triangles inside them. The constructor drops triangles failing the area check and splits
 * triangles along every contour edge through TriangleSplitter. Cut then casts a horizontal ray
 * from each triangle's centroid to endX and keeps the triangle only when InContour counts an odd
 * number of edge crossings. endX must be set before Cut runs, and all three steps read and rewrite
 * the shared Triangles list. Edge, Triangle and VoronoiCell are plain value types, and Triangle
 * supplies the centroid, area and point test.
 */
using MelteRio.Geometry;
using MelteRio.Services;
using MelteRio.Triangulator.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelteRio.Triangulator
{
    public class PostTriangulator
    {
        public PostTriangulator(IEnumerable<Triangle> triangles, List<List<Point>> contours)
        {
            // Only triangles whose Area passes No(0) are kept. The same filter runs again at the
            // end because Split adds TriangleSplitter output that this line never checked.
            Triangles = triangles.Where(t => t.Area.No(0)).ToList();
            Contours = contours;

            //Разделяем по граням контура все треугольники.
            endX = contours.Max(c => c.Max(cc => cc.X)) + 100;
            foreach (List<Point> contour in Contours)
            {
                Split(contour);
            }
            // Cut runs after all splits so that the centroid test is applied to the pieces the
            // splits produced.
            Cut();

            Triangles = Triangles.Where(t => t.Area.No(0)).ToList();
        }
        /// <summary>
        /// X where every inside-test ray ends. It is set in the constructor before Cut reads it.
        /// </summary>
        private double endX;
        public List<List<Point>> Contours { get; }
        public List<Triangle> Triangles { get; }

        /// <summary>
        /// Разделяет треугольники.
        /// </summary>
        /// <param name="contour">Контур.</param>
        private void Split(List<Point> contour)
        {
            for (int i = 0; i < contour.Count; i++)
            {
                // Index 0 pairs with the last point, which closes the contour, so a contour of n
                // points yields n edges.
                Point p0 = i == 0 ? contour.Last() : contour[i - 1];
                Point p = contour[i];

                Point p1 = new Point(p0.X, p0.Y);
                Point p2 = new Point(p.X, p.Y);

                double pXmax = Math.Max(p1.X, p2.X);
                double pXmin = Math.Min(p1.X, p2.X);
                double pYmax = Math.Max(p1.Y, p2.Y);
                double pYmin = Math.Min(p1.Y, p2.Y);

                //Треугольники в габаритах грани.
                Triangle[] polyg = Triangles.Where(triangle =>
                {
                    // A coarse prefilter drops a triangle only when all its points lie beyond one
                    // side of the edge's bounding box. Survivors may still miss the edge, and
                    // IsSplit decides.
                    if (triangle.Points.All(p => p.X > pXmax)) return false;
                    else if (triangle.Points.All(p => p.X < pXmin)) return false;
                    else if (triangle.Points.All(p => p.Y > pYmax)) return false;
                    else if (triangle.Points.All(p => p.Y < pYmin)) return false;
                    else return true;
                }).ToArray();

                // polyg is a snapshot array, so changing Triangles inside the loop is allowed. The
                // new pieces are not tested again against this edge, but later edges do see them.
                foreach (Triangle triangle in polyg)
                {
                    if (TriangleSplitter.IsSplit(triangle, p1, p2, out List<Triangle> spt))
                    {
                        // Removes every entry equal to the split triangle, duplicates included,
                        // before adding its pieces.
                        Triangles.RemoveAll(t => Equals(t, triangle));
                        Triangles.AddRange(spt);
                    }
                }
            }
        }
        /// <summary>
        /// Удаляет треугольники вне контура.
        /// </summary>
        private void Cut()
        {
            // The loop runs over a copy because calling RemoveAll on Triangles inside a foreach
            // over that same list would throw InvalidOperationException.
            List<Triangle> triangles = new List<Triangle>();
            triangles.AddRange(Triangles);
            foreach (Triangle triangle in triangles)
            {

                Point c = triangle.Center;
                // Horizontal ray from the centroid to endX. For example, centroid (1,1) with endX
                // 150 gives the segment (1,1)-(150,1).
                Point end = new Point(endX, c.Y);

                bool inContour = InContour(c, end);
                if (!inContour)
                {
                    Triangles.RemoveAll(t => Equals(t, triangle));
                }
            }
        }
        /// <summary>
        /// Точка лежит в контуре.
        /// </summary>
        /// <param name="t1">Начало луча.</param>
        /// <param name="t2">Конец луча.</param>
        private bool InContour(Point t1, Point t2)
        {
            List<Point> interSectionPoints = new List<Point>();

            // Edges of all contours are counted together, so an inner contour acts as a hole. A
            // point inside both an outer square and an inner square crosses each once, 2 in all,
            // and counts as outside.
            foreach (List<Point> contour in Contours)
            {
                for (int i = 0; i < contour.Count; i++)
                {
                    Point p0 = i == 0 ? contour.Last() : contour[i - 1];
                    Point p = contour[i];

                    Point p1 = new Point(p0.X, p0.Y);
                    Point p2 = new Point(p.X, p.Y);

                    // Edges with an endpoint at either ray end by Is are skipped.
                    if (p1.Is(t1) || p2.Is(t1) || p1.Is(t2) || p2.Is(t2)) { continue; }

                    // Zero-length edges are skipped.
                    if (p1.Is(p2)) { continue; }

                    //Пересекаются ли две стороны горизонтально.
                    if (t1.Y.Is(p1.Y) && (p1.Y.Is(p2.Y))) { continue; }

                    //Поиск точки пересечения строк.
                    Point intersectionPoint = GeomService.GetIntersectionPoint(t1, t2, p1, p2, out int type);

                    // Only type 1 results from GetIntersectionPoint are used. The point must then
                    // lie on both the ray segment and the edge by Contains.
                    if (type == 1)
                    {
                        bool lineContains1 = GeomService.Contains(t1, t2, intersectionPoint);
                        bool lineContains2 = GeomService.Contains(p1, p2, intersectionPoint);

                        if (lineContains1 && lineContains2)
                        {
                            // An edge counts only when one end lies above the ray and the other
                            // not, so a ray through a vertex adds one crossing where the contour
                            // passes and none or two where it only touches and turns back.
                            if ((p1.Y > t1.Y) != (p2.Y > t1.Y))
                            {
                                // Take a ray at y=1. Edge (0,0)-(1,1) gives false vs false and is
                                // skipped, while edge (1,1)-(0,2) gives false vs true and is
                                // counted, so the vertex at (1,1) adds one crossing.
                                interSectionPoints.Add(intersectionPoint);
                            }
                        }
                    }
                }
            }

            // Ray-crossing rule: an odd number of crossings means the start point is
            // inside the contours. With no contour edges crossed the count is 0 and the point
            // counts as outside.
            if (interSectionPoints.Count % 2 == 0) return false;
            else return true;
        }
    }
    namespace Models
    {
        /// <summary>
        /// Грань
        /// </summary>
        public struct Edge
        {
            /// <summary>
            /// Stores an index together with the edge's two end points.
            /// </summary>
            public Edge(int e, Point p, Point q)
            {
                Index = e;
                P = p;
                Q = q;
            }

            public Point P { get; set; }
            public Point Q { get; set; }
            public int Index { get; set; }
        }

        [Serializable]
        /// <summary>
        /// Треугольник
        /// </summary>
        public struct Triangle
        {
            public Triangle(int t, IEnumerable<Point> points)
            {
                // Copies the given points into a new array. Center, Area and Contains read only
                // the first three and need at least three.
                Points = points.ToArray();
                Index = t;
            }
            #region Properties

            /// <summary>
            /// Центр
            /// </summary>
            public Point Center
            {
                get
                {
                    Point p0 = Points[0];
                    Point p1 = Points[1];
                    Point p2 = Points[2];

                    double x0 = p0.X;
                    double x1 = p1.X;
                    double x2 = p2.X;

                    double y0 = p0.Y;
                    double y1 = p1.Y;
                    double y2 = p2.Y;

                    // Centroid as the mean of the vertices. For example, (0,0),(3,0),(0,3) gives
                    // (1,1).
                    double x = (x0 + x1 + x2) / 3;
                    double y = (y0 + y1 + y2) / 3;

                    return new Point(x, y);
                }
            }

            /// <summary>
            /// Площадь
            /// </summary>
            public double Area
            {
                get
                {
                    Point p0 = Points[0];
                    Point p1 = Points[1];
                    Point p2 = Points[2];

                    double x0 = p0.X;
                    double x1 = p1.X;
                    double x2 = p2.X;

                    double y0 = p0.Y;
                    double y1 = p1.Y;
                    double y2 = p2.Y;

                    // Half the absolute cross product of two edge vectors. For example,
                    // (0,0),(3,0),(0,3) gives 0.5*|3*3-0*0| = 4.5. Abs makes the result
                    // independent of vertex order and never negative.
                    double a = 0.5 * Math.Abs((x1 - x0) * (y2 - y0) - (x2 - x0) * (y1 - y0));

                    return a;
                }
            }

            /// <summary>
            /// Индекс
            /// </summary>
            [System.Xml.Serialization.XmlIgnore] public int Index { get; set; }

            public Point[] Points { get; set; }

            #endregion

            #region Methods
            /// <summary>
            /// Содержит точку.
            /// </summary>
            /// <param name="point">Точка</param>
            /// <returns>Содержит или нет.</returns>
            public bool Contains(Point point)
            {
                Point p0 = Points[0];
                Point p1 = Points[1];
                Point p2 = Points[2];

                // Each d is a cross product that tells which side of one edge, taken in order
                // p0→p1→p2, the point lies on.
                double d1 = (p0.X - point.X) * (p1.Y - p0.Y) - (p1.X - p0.X) * (p0.Y - point.Y);
                double d2 = (p1.X - point.X) * (p2.Y - p1.Y) - (p2.X - p1.X) * (p1.Y - point.Y);
                double d3 = (p2.X - point.X) * (p0.Y - p2.Y) - (p0.X - p2.X) * (p2.Y - point.Y);

                // The same sign for all three means inside for either winding. A d that passes
                // Is(0) also returns true, so points on an edge count as contained.
                if (d1 > 0 && d2 > 0 && d3 > 0) return true;
                else if (d1 < 0 && d2 < 0 && d3 < 0) return true;
                else if (d1.Is(0) || d2.Is(0) || d3.Is(0)) return true;
                else return false;
            }
            #endregion
        }

        /// <summary>
        /// Ячейка Вороного.
        /// </summary>
        public struct VoronoiCell
        {
            public VoronoiCell(int triangleIndex, Point[] points)
            {
                // Index receives the triangleIndex argument.
                Points = points;
                Index = triangleIndex;
            }

            public Point[] Points { get; set; }

            public int Index { get; set; }
        }
    }

}
