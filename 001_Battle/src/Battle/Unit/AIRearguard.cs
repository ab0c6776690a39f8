/*
 * Chooses destination grids for the rearguard AI by overriding two AIBase coroutines, which report
 * through a result callback rather than a return value. Both first drop move grids that
 * ConfirmRemoveData rejects, based on the owner's team and column. Both then consider only grids
 * of type NONEINRANGE. The attack search ranks candidate grids and picks one at random, while the
 * approach search takes the grid closest to the nearest target.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Battle.Unit
{
    public class AIRearguard : AIBase
    {
        /// <summary>
        /// Tries every attack range of the weapon from each remaining candidate grid, letting
        /// ConfirmRangeManage fill the shared ranking. It then reports one ranked position, or
        /// FAILED when nothing was ranked.
        /// </summary>
        protected override IEnumerator AttackManyOnjectPosition(DataAccessor accessor, Weapon weapon, ObjectBase.MoveGridData[] activeMoveGridData, Action<RESULT_POS_AND_COUNT> result)
        {
            MovePosRanking ranking = new MovePosRanking(owner.rankingSize);
            WeaponRangeManage[] ranges = weapon.GetRangeManageArray(owner.atkRangeType);
            // With no range for this weapon type, the caller receives failure.
            if (ranges == null || ranges.Length <= 0)
            {
                result(RESULT_POS_AND_COUNT.FAILED);
                yield break;
            }

            List<ObjectBase.MoveGridData> grids = new List<ObjectBase.MoveGridData>(activeMoveGridData);
            grids.RemoveAll(ConfirmRemoveData);

            foreach (WeaponRangeManage range in ranges)
            {
                foreach (ObjectBase.MoveGridData data in grids)
                {
                    if (data.gridType != unit.GridMove.GRIDTYPE.NONEINRANGE)
                    {
                        continue;
                    }
                    if (data.grid.IsEqual(owner.viewTransform))
                    {
                        continue;
                    }
                    ConfirmRangeManage(accessor, weapon, data.grid, range, ref ranking);
                }
            }

            if (ranking.GetElementCount() != 0)
            {
                // The random draw is shifted by one, so a draw of 0 selects rank 1. Ranks are
                // resolved with MoveGridPrioritySort as the ordering.
                int rank = SystemInfomation.CalculateRandom(ranking.GetElementCount(), string.Empty) + 1;
                POS_AND_COUNT pos = ranking.GetElementByRank(rank, MoveGridPrioritySort);
                result(new RESULT_POS_AND_COUNT(ref pos, true));
            }
            else
            {
                result(RESULT_POS_AND_COUNT.FAILED);
            }
        }

        protected override IEnumerator MoveNearObjectPosition(DataAccessor accessor, ObjectBase.MoveGridData[] activeMoveGridData, Action<RESULT_POS_AND_COUNT> result)
        {
            // A confused unit targets its own team. Otherwise teamID ^ 1 flips the lowest bit, so
            // team 0 targets team 1 and team 1 targets team 0.
            int targetTeam = owner.status.isConfused ? owner.teamID : owner.teamID ^ 1;
            ObjectBase[] objects = accessor.objectList.SearchObjects<ObjectBase>(targetTeam, true, true, false);
            List<ObjectBase> targets = new List<ObjectBase>(objects);

            int nearestDistance = int.MaxValue;
            int nearestId = -1;
            int nearestX = 0;
            int nearestY = 0;
            int selfX = owner.gridPosX;
            int selfY = owner.gridPosY;

            foreach (ObjectBase target in targets)
            {
                int dx = target.gridPosX - selfX;
                int dy = target.gridPosY - selfY;
                // Squared distance keeps the same ordering as true distance without a square root.
                // The strict comparison keeps the first target found on a tie.
                int distance = dx * dx + dy * dy;
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestId = target.uniqueId;
                    nearestX = target.gridPosX;
                    nearestY = target.gridPosY;
                }
                // Yields once per target, so the caller advances the scan step by step.
                yield return null;
            }

            if (-1 < nearestId)
            {
                bool found = false;
                int bestDistance = int.MaxValue;
                int bestX = -1;
                int bestY = -1;

                List<ObjectBase.MoveGridData> grids = new List<ObjectBase.MoveGridData>(activeMoveGridData);
                grids.RemoveAll(ConfirmRemoveData);

                // Example: with the nearest target at (5,3), grids (4,3) and (5,1) give distances
                // 1 and 4, so (4,3) is reported with count 0.
                foreach (ObjectBase.MoveGridData data in grids)
                {
                    if (data.gridType != unit.GridMove.GRIDTYPE.NONEINRANGE)
                    {
                        continue;
                    }
                    int dx = nearestX - data.grid.x;
                    int dy = nearestY - data.grid.y;
                    int distance = dx * dx + dy * dy;
                    if (distance < bestDistance)
                    {
                        found = true;
                        bestDistance = distance;
                        bestX = data.grid.x;
                        bestY = data.grid.y;
                    }
                }

                if (found)
                {
                    POS_AND_COUNT pos = new POS_AND_COUNT(bestX, bestY, 0);
                    result(new RESULT_POS_AND_COUNT(ref pos, true));
                    yield break;
                }
            }

            result(RESULT_POS_AND_COUNT.FAILED);
        }

        /// <summary>
        /// For USER, positions are ordered by ascending x; for CPU, by descending x; other teams
        /// treat x as equal. Ties go to the larger count first: counts 3 and 5 at equal x return 2,
        /// which places the count-5 entry first.
        /// </summary>
        private int MoveGridPrioritySort(POS_AND_COUNT left, POS_AND_COUNT right)
        {
            int order = 0;
            switch (owner.Team)
            {
                case Infomation.TeamID.USER:
                    order = left.x - right.x;
                    break;
                case Infomation.TeamID.CPU:
                    order = right.x - left.x;
                    break;
            }
            if (order == 0)
            {
                return right.count - left.count;
            }
            return order;
        }

        /// <summary>
        /// Returns true for grids to drop. For USER, grids with x up to the owner's gridX stay, and
        /// larger x is dropped only above 4: an owner at x=2 keeps x=3 but drops x=5. CPU mirrors
        /// this: an owner at x=7 keeps x=6 but drops x=4. Other teams drop nothing.
        /// </summary>
        private bool ConfirmRemoveData(ObjectBase.MoveGridData data)
        {
            switch (owner.Team)
            {
                case Infomation.TeamID.USER:
                    if (owner.data.gridX >= data.grid.x)
                    {
                        return false;
                    }
                    return data.grid.x > 4;
                case Infomation.TeamID.CPU:
                    if (owner.data.gridX <= data.grid.x)
                    {
                        return false;
                    }
                    return data.grid.x <= 4;
                default:
                    return false;
            }
        }
    }
}

internal class BattleUnitAIRearguard : Battle.Unit.AIRearguard
{
}
