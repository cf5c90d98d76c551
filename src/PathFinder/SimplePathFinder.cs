/*
 * Greedy grid path finder that walks from the end cell toward the start, one of eight neighbour
 * steps at a time. Each step goes straight toward the start when that neighbour is walkable.
 * Otherwise, two probes count how long a walk turning by rising codes and one turning by falling
 * codes would take, and the walk turns the cheaper way to the first open neighbour. Cells are
 * stored end first, so nextPathPoint hands them out from the start side toward the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathFinder {
    public class SimplePathFinder : PathFiner {
        /// <summary>
        /// Step offsets indexed by getDirection's codes: code 0 is (0, +1), code 2 is (-1, 0) and
        /// code 6 is (+1, 0).
        /// </summary>
        private int[] X_ADVANCE_AT = new int[] {
            0, -1, -1, -1, 0, 1, 1, 1
        };
        private int[] Y_ADVANCE_AT = new int[] {
            1, 1, 0, -1, -1, -1, 0, 1
        };

        /// <summary>
        /// Step count a probe reports when it runs out of turns.
        /// </summary>
        private int MAX_VALUE = 9999;

        public SimplePathFinder(IPathFinder context) {
            this.context = context;
        }

        public override void findPath(int sx, int sy, int ex, int ey) {
            mPathPoint = 0;
            mPathList = new List<Vector2>();
            // Element 0 is always the end cell.
            mPathList.Add(new Vector2(ex, ey));

            int cx = ex;
            int cy = ey;
            int count = 0;
            int direction = getStepDirection(cx, cy, sx, sy);
            // Caps the walk at 99 steps; a direction of -1 means no open neighbour was found.
            while (direction >= 0 && count < 99) {
                if (cx == sx && cy == sy) {
                    break;
                }
                cx = X_ADVANCE_AT[direction] + cx;
                cy = Y_ADVANCE_AT[direction] + cy;
                mPathList.Add(new Vector2(cx, cy));
                direction = getStepDirection(cx, cy, sx, sy);
                ++count;
            }
            // The last stored cell, usually the start, is skipped by nextPathPoint.
            mPathPoint = mPathList.Count - 1;
            // Hitting the cap discards the whole path, while stopping for lack of a direction
            // keeps the cells walked so far.
            if (count >= 99) {
                mPathPoint = 0;
                mPathList.Clear();
            }
        }

        /// <summary>
        /// Simulates a walk toward the target that tries the next higher code, modulo 8, whenever
        /// the wanted neighbour is blocked. After each successful step it recomputes the direction
        /// from the new cell. Each try counts one. The probe ends when the last cell tried is the
        /// target or after 100 tries, and gives MAX_VALUE once the code passes 15.
        /// </summary>
        private int getStepCountOnLeft(int sx, int sy, int dx, int dy) {
            int ldirection = PathFiner.getDirection(sx, sy, dx, dy);
            int stepx = sx;
            int stepy = sy;
            int nextx = -1;
            int nexty = -1;
            int count = 0;
            while ((nextx != dx || nexty != dy) && count < 100) {
                int d = ldirection % 8;
                nextx = stepx + X_ADVANCE_AT[d];
                nexty = stepy + Y_ADVANCE_AT[d];
                if (context.isWalkable(nextx, nexty)) {
                    stepx = nextx;
                    stepy = nexty;
                    ldirection = PathFiner.getDirection(stepx, stepy, dx, dy);
                } else {
                    ++ldirection;
                    if (ldirection > 15) {
                        return MAX_VALUE;
                    }
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Mirror of the left probe with falling codes: a negative code has 8 added before use.
        /// Gives MAX_VALUE once the code drops below -8.
        /// </summary>
        private int getStepCountOnRight(int sx, int sy, int dx, int dy) {
            int ldirection = PathFiner.getDirection(sx, sy, dx, dy);
            int stepx = sx;
            int stepy = sy;

            int nextx = -1;
            int nexty = -1;
            int count = 0;

            while ((nextx != dx || nexty != dy) && count < 100) {
                int d = ldirection;
                if (d < 0)d += 8;
                nextx = stepx + X_ADVANCE_AT[d];
                nexty = stepy + Y_ADVANCE_AT[d];
                if (context.isWalkable(nextx, nexty)) {
                    stepx = nextx;
                    stepy = nexty;
                    ldirection = PathFiner.getDirection(stepx, stepy, dx, dy);
                } else {
                    --ldirection;
                    if (ldirection < -8) {
                        return MAX_VALUE;
                    }
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Returns the straight direction when that neighbour is walkable. Otherwise the cheaper
        /// probe picks the turning sense; equal counts below MAX_VALUE go to the falling side.
        /// </summary>
        private int getStepDirection(int sx, int sy, int dx, int dy) {
            int direction = PathFiner.getDirection(sx, sy, dx, dy);
            int nextx = X_ADVANCE_AT[direction] + sx;
            int nexty = Y_ADVANCE_AT[direction] + sy;
            if (context.isWalkable(nextx, nexty)) {
                return direction;
            }

            int leftsteps = getStepCountOnLeft(sx, sy, dx, dy);
            int rightsteps = getStepCountOnRight(sx, sy, dx, dy);
            if (leftsteps == rightsteps && rightsteps == MAX_VALUE) {
                //  路没有选择项。
                return -1;
            } else if (leftsteps < rightsteps) {
                // Scans upward from the blocked code itself: blocked 6 tries 6, 7, 0, 1 and so on.
                for (int i = 0; i < 8; ++i) {
                    int d = (direction + i) % 8;
                    nextx = sx + X_ADVANCE_AT[d];
                    nexty = sy + Y_ADVANCE_AT[d];
                    if (context.isWalkable(nextx, nexty)) {
                        return d;
                    }
                }
            } else {
                // Scans downward from the code below: blocked 1 tries 0, 7, 6 and so on.
                for (int i = 1; i < 8; ++i) {
                    int d = direction - i;
                    if (d < 0)d += 8;
                    nextx = sx + X_ADVANCE_AT[d];
                    nexty = sy + Y_ADVANCE_AT[d];
                    if (context.isWalkable(nextx, nexty)) {
                        return d;
                    }
                }
            }
            return -1;
        }
    }
}
