/*
 * Base for grid path finders. It holds the walkability context and a path list, and hands the path
 * out one cell per call. getDirection turns the step between two cells into one of eight codes: 0
 * for +y, then counting through -x, -y and +x up to 7 for +x+y. DoPath moves a blocked target
 * along its column before calling findPath, which does nothing in this class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathFinder {
    public class PathFiner {
        protected IPathFinder context;
        protected List<Vector2> mPathList;
        /// <summary>
        /// Number of points still to hand out; nextPathPoint counts it down through mPathList.
        /// </summary>
        protected int mPathPoint = 0;

        /// <summary>
        /// Equal points match no branch and give 0.
        /// </summary>
        public static int getDirection (int x1, int y1, int x2, int y2) {
            if (x2 == x1 && y2 > y1) {
                return 0;
            } else if (x2 < x1 && y2 > y1) {
                return 1;
            } else if (x2 < x1 && y2 == y1) {
                return 2;
            } else if (x2 < x1 && y2 < y1) {
                return 3;
            } else if (x2 == x1 && y2 < y1) {
                return 4;
            } else if (x2 > x1 && y2 < y1) {
                return 5;
            } else if (x2 > x1 && y2 == y1) {
                return 6;
            } else if (x2 > x1 && y2 > y1) {
                return 7;
            }
            return 0;
        }

        public List<Vector2> pathPoint {
            get { return mPathList; }
        }

        /// <summary>
        /// Starting from Count - 1, the first call returns the second-to-last element and the final
        /// call returns element 0, so the last element is never returned. Gives (-1, -1) when no
        /// points remain or no path has been set.
        /// </summary>
        public Vector2 nextPathPoint() {
            if (mPathPoint > 0) {
                --mPathPoint;
                return mPathList[mPathPoint];
            }

            return new Vector2(-1, -1);
        }

        /// <summary>
        /// Truncates the coordinates to cells and moves the target to a walkable cell. findPath
        /// runs only when that target differs from the start and is walkable.
        /// </summary>
        protected void DoPath(Vector2 startPoint, Vector2 endPoint) {
            int startX = (int)startPoint.x;
            int startY = (int)startPoint.y;
            int endX = (int)endPoint.x;
            int endY = (int)endPoint.y;

            Vector2 target = getWalkablePoint(startX, startY, endX, endY);
            endX = (int)target.x;
            endY = (int)target.y;
            if (startX != endX || startY != endY) {
                if (context.isWalkable(endX, endY)) {
                    findPath(startX, startY, endX, endY);
                }
            }

        }

        /// <summary>
        /// A blocked target steps one row at a time toward the start's row and one row past it.
        /// With start y 5 and target y 2, it tries 3, 4, 5 and 6. If none is walkable, the last
        /// cell tried is returned.
        /// </summary>
        protected Vector2 getWalkablePoint(int sx, int sy, int ex, int ey) {
            if (!context.isWalkable(ex, ey)) {
                if (ey <= sy) {
                    while (ey <= sy) {
                        ++ey;
                        if (context.isWalkable(ex, ey)) {
                            return new Vector2(ex, ey);
                        }
                    }
                } else {
                    while (ey >= sy) {
                        --ey;
                        if (context.isWalkable(ex, ey)) {
                            return new Vector2(ex, ey);
                        }
                    }
                }
            }
            return new Vector2(ex, ey);
        }

        /// <summary>
        /// Does nothing here; subclasses fill mPathList and mPathPoint.
        /// </summary>
        public virtual void findPath(int sx, int sy, int ex, int ey) {
            return;
        }
    }
}
