namespace MelteRio.Triangulator
{
    using Autodesk.AutoCAD.Geometry;
    using MelteRio.Geometry;
    using MelteRio.Services;
    using MelteRio.Triangulator.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PostTriangulator2
    {
        public PostTriangulator2(IEnumerable<Triangle> triangles, List<Point3d>[] contours)
        {
            // Zero-area triangles are dropped before any container copies this list.
            this.Triangles = triangles.Where(t => t.Area.No(0)).ToList();
            this.Contours = contours;

            var maxX = contours.Max(c => c.Max(cc => cc.X));
            // The outline holding the largest X is taken as the outer one and every other outline
            // as a hole. If two outlines reach that X, the first one wins.
            var outsideContour = contours.First(c => c.Any(cc => cc.X.Is(maxX)));
            var innerContours = contours.Where(c => c != outsideContour).ToArray();
            // The ray end lies 100 units right of every outline vertex, so a horizontal ray from a
            // triangle center to it leaves every outline.
            var endX = maxX + 100;

            var triangleContainers = new List<TrianglesContainer>
            {
                new TrianglesContainer(outsideContour, true, this.Triangles),
            };

            foreach (var contour in innerContours)
            {
                triangleContainers.Add(new TrianglesContainer(contour, false, this.Triangles));
            }

            // The splitting pass runs only when at least one hole exists.
            if (triangleContainers.Count > 1)
            {
                foreach (var triangleContainer in triangleContainers)
                {
                    // Repeats until the container is empty; parts added by splitting are tested
                    // again in the next round.
                    while (triangleContainer.Triangles.Any())
                    {
                        foreach (var triangle in triangleContainer.Triangles.ToList())
                        {
                            var cp = triangle.Center;
                            var p1 = new Point(cp.X, cp.Y);
                            var p2 = new Point(endX, cp.Y);
                            bool isIn = InContour(triangleContainer.Contour, p1, p2);

                            // For the outer outline a center inside it ends work on the triangle;
                            // for a hole a center outside it does. Either way the triangle leaves
                            // the container without being split.
                            if ((triangleContainer.IsOutSideContour && isIn) || (!triangleContainer.IsOutSideContour && !isIn))
                            {
                                triangleContainer.Triangles.RemoveAll(t => Equals(t, triangle));
                                continue;
                            }

                            CheckByContour(triangleContainer, triangle);
                        }
                    }
                }
            }

            foreach (var triangleContainer in triangleContainers)
            {
                // The container takes the current shared list, which now includes split parts; a
                // triangle whose center is outside the outer outline or inside a hole is dropped.
                triangleContainer.Triangles.AddRange(this.Triangles);
                foreach (var triangle in triangleContainer.Triangles.ToList())
                {
                    var cp = triangle.Center;
                    var p1 = new Point(cp.X, cp.Y);
                    var p2 = new Point(endX, cp.Y);
                    bool isIn = InContour(triangleContainer.Contour, p1, p2);

                    if ((triangleContainer.IsOutSideContour && !isIn) || (!triangleContainer.IsOutSideContour && isIn))
                    {
                        triangleContainer.Triangles.RemoveAll(t => Equals(t, triangle));
                        // Removal here also drops the triangle from the shared result list.
                        this.Triangles.RemoveAll(t => Equals(t, triangle));
                    }
                }
            }
        }

        /// <summary>
        /// Внешние и внутренние контуры.
        /// </summary>
        public List<Point3d>[] Contours { get; private set; }

        /// <summary>
        /// Полученные трегольники.
        /// </summary>
        public List<Triangle> Triangles { get; private set; }

        /// <summary>
        /// Определяет находится ли данный треугольник в нутри контура.
        /// </summary>
        /// <param name="contour">Подлежащий контур.</param>
        /// <param name="t1">Центр тригольника, начало луча.</param>
        /// <param name="t2">Конец луча за пределами контура.</param>
        /// <returns>Находится ли данный тригольник в данном контуре.</returns>
        private static bool InContour(List<Point3d> contour, Point t1, Point t2)
        {
            var intersectionPoints = new List<Point>();
            for (var i = 0; i < contour.Count; i++)
            {
                // Index 0 pairs the first vertex with the last one, closing the outline.
                var a = i == 0 ? contour.Last() : contour[i - 1];
                var b = contour[i];

                var p11 = new Point(a.X, a.Y);
                var p12 = new Point(b.X, b.Y);

                // Edges that touch either ray end point are skipped and add no crossing.
                if (p11.Is(t1) || p12.Is(t1) || p11.Is(t2) || p12.Is(t2))
                {
                    continue;
                }

                var intersectionPoint = GeomService.GetIntersectionPoint(t1, t2, p11, p12, out var inters);

                // Only a single intersection point counts; lines that give any other result add no
                // crossing.
                if (inters != 1)
                {
                    continue;
                }

                var is1 = GeomService.Contains(t1, t2, intersectionPoint);
                var is2 = GeomService.Contains(p11, p12, intersectionPoint);
                if (is1 && is2)
                {
                    // An edge counts only when one end lies above the ray and the other not, so a
                    // ray through a vertex adds one crossing where the outline passes and none or
                    // two where it only touches and turns back.
                    if ((p11.Y > t1.Y) != (p12.Y > t1.Y))
                    {
                        intersectionPoints.Add(intersectionPoint);
                    }
                }
            }

            // Even-odd rule: an odd number of crossings means the center is inside. For example, a
            // center inside a square whose ray crosses one edge gives 1, so it is inside.
            if (intersectionPoints.Count % 2 == 0)
            {
                return false;
            }

            return true;
        }

        private void CheckByContour(TrianglesContainer container, Triangle triangle)
        {
            var contour = container.Contour;
            for (var i = 0; i < contour.Count; i++)
            {
                var p1 = i == 0 ? contour.Last() : contour[i - 1];
                var p2 = contour[i];

                var pp1 = new Point(p1.X, p1.Y);
                var pp2 = new Point(p2.X, p2.Y);

                // The triangle leaves the container even when no edge splits it. The first edge
                // that splits it replaces it by its parts in both lists; the parts meet the other
                // edges in the next round.
                container.Triangles.RemoveAll(t => Equals(t, triangle));
                if (TriangleSplitter.IsSplit(triangle, pp1, pp2, out var parts))
                {
                    this.Triangles.RemoveAll(t => Equals(t, triangle));
                    this.Triangles.AddRange(parts);

                    container.Triangles.AddRange(parts);
                    return;
                }
            }
        }


        /// <summary>
        /// Per-outline working set: its own list of triangles still to be checked against that
        /// outline.
        /// </summary>
        private class TrianglesContainer
        {
            public TrianglesContainer(List<Point3d> contour, bool isOutSideContour, List<Triangle> triangles)
            {
                this.Contour = contour;
                this.IsOutSideContour = isOutSideContour;
                this.Triangles = new List<Triangle>();
                this.Triangles.AddRange(triangles);
            }

            public bool IsOutSideContour { get; private set; }
            public List<Point3d> Contour { get; private set; }
            public List<Triangle> Triangles { get; private set; }
        }
    }
}
