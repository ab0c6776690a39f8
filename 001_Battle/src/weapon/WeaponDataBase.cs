/*
 * Holds one weapon's attack range for a single firing slot and answers grid hit queries for it.
 * Initialize reads two 15 by 9 tables from WeaponAtkRangeParam master data, a value map and a
 * check map, both centered at index (7, 4). It then groups every cell with a positive value into
 * rays by value / 16 and sorts each ray by pierce order, value % 16. Queries turn a grid offset
 * from the attacker into a map index and require the check map to be set there. They then walk the
 * target's ray through GridManager to decide whether a shot reaches the cell and how many objects
 * it crosses. Initialize must run before any query.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using UnitAttack;
using GridInput;
using Battle;

namespace weapon
{
    /// <summary>
    /// 武器のデータベースクラス
    /// </summary>
    public class WeaponDataBase
    {
        // 定数
        private const int HITCOUNT_Z_NUM = 15;
        /// <summary>
        /// The maps have HITCOUNT_Z_NUM rows by HITCOUNT_X_NUM columns; the first index takes an
        /// offset along grid x and the second an offset along grid z.
        /// </summary>
        private const int HITCOUNT_X_NUM = 9;

        /// <summary>
        /// Center index of the maps: offset (0, 0) maps to [7, 4], so offsets from -7 to 7 and from
        /// -4 to 4 fit inside.
        /// </summary>
        private const int ATK_RANGE_Z_NUM = 7;
        private const int ATK_RANGE_X_NUM = 4;

        //射撃範囲チェック用
        private const int ATK_RANGE_CHECK_Z_NUM = 2;
        private const int ATK_RANGE_CHECK_X_NUM = 1;

        //ステージの攻撃
        private const int ATTACK_TYPE_STAGE = 7;

        public int HitCountZNum { get { return HITCOUNT_Z_NUM; } }
        public int HitCountXNum { get { return HITCOUNT_X_NUM; } }

        public int AtkRangeZNum { get { return ATK_RANGE_Z_NUM; } }
        public int AtkRangeXNum { get { return ATK_RANGE_X_NUM; } }

        public static int AtkRangeCheckZNum { get { return ATK_RANGE_CHECK_Z_NUM; } }
        public static int AtkRangeCheckXNum { get { return ATK_RANGE_CHECK_X_NUM; } }

        /// <summary>
        /// Size of the ray table. A value's rangeNo (value / 16) indexes it, and values of 4096 or
        /// more are clamped to slot 255.
        /// </summary>
        protected const int RANGE_MAX = 256;

        //Unity座標データ
        protected int[,] _atkRange0xMAP;

        //攻撃判定用
        protected bool[,] _atkRangeCheckMAP;

        /// <summary>
        /// _rangeList[n] holds the cells whose value / 16 equals n, sorted by ascending pierceNo;
        /// slots with no cells stay null.
        /// </summary>
        protected List<GRIDDATA>[] _rangeList;

        protected UnitAttackManager.ATKOBJDATA _atkObjData;

        protected int _teamId;

        protected int _weaponAtkRangeParamLabel; //武器のアタックレンジのラベル

        protected int _attackType; //だれの攻撃ですか //CharacterParamData_teamTypes
        protected int _gunEmission; //武器マスタの発射種別

        /// <summary>
        /// Initialize sets this when any value-map cell reads -1 and never clears it.
        /// </summary>
        bool hasBlockedRange = false;
        public bool HasBlockedRange { get{ return hasBlockedRange; } private set{ hasBlockedRange = value; } }

        // True when the range level has at least one cell that hits (a map value above 0).
        public bool isValid { get { if (_atkRange0xMAP == null) return false; foreach (int v in _atkRange0xMAP) if (v > 0) return true; return false; } }

        /// <summary>
        /// Replaces all maps and ray lists, so it must run before any query. emissionSlot 0 to 3
        /// picks the master column set, and any other value uses the normal one.
        /// </summary>
        public void Initialize(UnitAttackManager.ATKOBJDATA atkObjData, int teamId, int weaponAtkRangeParamLabel, int attackType, int gunEmission, int emissionSlot)
        {
            _atkObjData = atkObjData;
            _teamId = teamId;
            _weaponAtkRangeParamLabel = weaponAtkRangeParamLabel;
            _attackType = attackType;
            _gunEmission = gunEmission;

            _atkRange0xMAP = new int[HITCOUNT_Z_NUM, HITCOUNT_X_NUM];

            for (int i = 0; i < HitCountZNum; i++)
            {
                for (int k = 0; k < HitCountXNum; k++)
                {
                    int label = _weaponAtkRangeParamLabel;

                    // Cell [i, k] reads master entry ((8 - k) + label, i); for example, with label
                    // 10, cell [3, 0] reads (18, 3).
                    _atkRange0xMAP[i, k] = GetRangeValue((HitCountXNum - 1 - k) + label, i , emissionSlot); // xとzが入れ替わっていること注意！

                    if (_atkRange0xMAP[i,k] == -1)
                    {
                        HasBlockedRange = true;
                    }
                }
            }

            // 攻撃判定用 (0 or 1)
            _atkRangeCheckMAP = new bool[HITCOUNT_Z_NUM, HITCOUNT_X_NUM];

            for (int i = 0; i < HitCountZNum; i++)
            {
                for (int k = 0; k < HitCountXNum; k++)
                {
                    int label = _weaponAtkRangeParamLabel;
                    // The check map uses the same index mapping, so both maps line up cell for
                    // cell.
                    _atkRangeCheckMAP [i, k] = GetRangeCheckValue((HitCountXNum - 1 - k) + label, i, emissionSlot); // xとzが入れ替わっていること注意！
                }
            }

            //射線の計算
            _rangeList = new List<GRIDDATA>[RANGE_MAX];
            for (int i = 0; i < HitCountZNum; i++)
            {
                for (int k = 0; k < HitCountXNum; k++)
                {
                    // Only positive values join a ray; 0 and negative values such as -1 are left
                    // out.
                    if (_atkRange0xMAP[i, k] > 0)
                    {
                        // A value encodes rangeNo * 16 + pierceNo; for example, 35 puts the cell
                        // in ray 2 at pierce order 3.
                        int rangeNo = _atkRange0xMAP[i, k] / 16;
                        if (rangeNo >= RANGE_MAX)
                        {
                            rangeNo = 255;
                            Debug.LogWarning("error: index over RANGE_MAX");
                        }
                        int rangeIdx = _atkRange0xMAP[i, k] % 16;
                        GRIDDATA grid = new GRIDDATA();
                        // grid.x stores the first map index and grid.z the second, which is how
                        // the ray walk rebuilds grid positions.
                        grid.x = i;
                        grid.z = k;
                        grid.pierceNo = rangeIdx;
                        if (_rangeList[rangeNo] == null)
                        {
                            _rangeList[rangeNo] = new List<GRIDDATA>();
                            _rangeList[rangeNo].Add(grid);
                        }
                        else
                        {
                            _rangeList[rangeNo].Add(grid);
                        }
                    }
                }
            }
            // Sorting by pierceNo lets the ray walk visit each ray's cells in increasing pierce
            // order.
            var cmp = new PierceSort();
            for (int i = 0; i < RANGE_MAX; i++)
            {
                if (_rangeList[i] != null)
                {
                    _rangeList[i].Sort(cmp);
                }
            }

        }

        /// <summary>
        /// 射撃範囲リストをつくる。入力座標を中心にする。Unity座標で渡して、Unity座標で返す。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public List<Vector3> GetRangeGridListByInputGridPos(int x, int z)
        {
            // Tests every grid cell except the center with the full ray walk, so the result
            // depends on what currently stands on the grid, not only on the range table.
            List<Vector3> retList = new List<Vector3>();

            for (int i = 0; i < (int)GridManager.Instance.GRID_WIDTH; i++)
            {
                for (int j = 0; j < (int)GridManager.Instance.GRID_HEIGHT; j++)
                {
                    if (i == x && j == z) { continue; }

                    bool isHit = AtkRangeOffsetValueWithObject((i - x), (j - z) , x, z);
                    if (isHit)
                    {
                        retList.Add(new Vector3(i, 0, j)); // Unity座標
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// 射撃範囲リストをつくる。入力座標を中心にする。Unity座標で渡して、Unity座標で返す。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public List<Vector3> GetRangeCheckGridListByInputGridPos(int x, int z)
        {
            // Unlike the method above, this uses only the check map, so objects on the grid never
            // remove cells.
            List<Vector3> retList = new List<Vector3>();

            for (int i = 0; i < (int)GridManager.Instance.GRID_WIDTH; i++)
            {
                for (int j = 0; j < (int)GridManager.Instance.GRID_HEIGHT; j++)
                {
                    if (i == x && j == z) { continue; }

                    //攻撃判定中心から見たグリッド座標
                    if (IsRangeCheckGridByInputOffsetPos(i - x, j - z))
                    {
                        retList.Add(new Vector3(i, 0, j)); // Unity座標
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// 指定した攻撃範囲にいるObjectを返す。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public List<ObjectBase> GetReceiveBattleObjectBaseListByInputGridPos(int x, int z)
        {
            List<ObjectBase> hitList = new List<ObjectBase>(); // ターゲットのリスト

            List<ObjectBase> candidateList = new List<ObjectBase>();  // ターゲットされうるリスト

			//ターゲットされうる一覧の取得
			ObjectBase myBase = ObjectList.Instance.GetObject(_atkObjData.registId);

            // If the attacker's own object is not found, no candidates are gathered and an empty
            // list is returned.
            if (myBase != null)
            {
                // Ordinary attacks collect the opposing team, teamID ^ 1 (0 and 1 swap), plus
                // stage objects. A stage attack (attack type 7) collects objects of the attacker's
                // own team instead.
                if (_attackType != ATTACK_TYPE_STAGE)
                {
                    //自分が敵と認識しているものを集めている
                    candidateList.AddRange(ObjectList.Instance.SearchObjects<ObjectBase>(myBase.teamID ^ 1, true, true, false));

                    candidateList.AddRange(ObjectList.Instance.SearchObjects<ObjectBase>(Infomation.TeamID.STAGE, true, false, false));
                }
                else
                {
                    candidateList.AddRange(ObjectList.Instance.SearchObjects<ObjectBase>(myBase.teamID, true, true, false));
                }
            }

            foreach (ObjectBase targetCandidate in candidateList)
            {
                // Skips the attacker itself by comparing its registId with each candidate's
                // uniqueId.
                if (_atkObjData.registId == targetCandidate.uniqueId)
                {
                    continue;
                }

                if (CheckReceiveHitByInputGridPos(targetCandidate, x, z))
                {
                    hitList.Add(targetCandidate);
                }
            }
            
            return hitList;
        }

        /// <summary>
        /// BattleObjectBaseが範囲にあるかどうか
        /// </summary>
        /// <param name="targetCandidate"></param>
        /// <param name="objCellX"></param>
        /// <param name="objCellZ"></param>
        /// <returns></returns>
        private bool CheckReceiveHitByInputGridPos(ObjectBase targetCandidate, int objCellX, int objCellZ)
        {
            //攻撃範囲にあるキャラか判定する
            for (int i = (int)targetCandidate.GetNextGridPosition().x;
                i < (int)targetCandidate.GetNextGridPosition().x + targetCandidate.sizeX; i++)
            {
                // Tests each cell of the candidate's sizeX by sizeZ footprint at its next grid
                // position and stops at the first cell the ray walk reaches; for example, a 2 by 2
                // object at (5, 3) checks x 5 to 6 and z 3 to 4.
                for (int getzz = (int)targetCandidate.GetNextGridPosition().z; getzz < (int)targetCandidate.GetNextGridPosition().z + targetCandidate.sizeZ; getzz++)
                {
                    //入力グリッド数分ずらした、相対座標系での判定
                    bool isHitRangeGrid = AtkRangeOffsetValueWithObject(i - objCellX, getzz - objCellZ, objCellX, objCellZ);

                    if (isHitRangeGrid)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// ターゲットに対して攻撃が当たるか調べる
        /// </summary>
        /// <param name="offsetX"></param>
        /// <param name="offsetZ"></param>
        /// <param name="centerX"></param>
        /// <param name="centerZ"></param>
        /// <param name="isHit"></param>
        /// <param name="hitCount"></param>
        private void GetAtkRangeCountOffsetValueWithObject(int offsetX, int offsetZ, int centerX, int centerZ, ref bool isHit, ref int hitCount)
        {
            // Both outputs start cleared, so every early return reports a miss with a zero count.
            isHit = false;
            hitCount = 0;

            // チェック値が立っていないと判定が弾かれる。
            if (!AtkRangeOffsetCheckValue(offsetX, offsetZ))
            {
                isHit = false;
                return;
            }
            // Uses the same center offset as AtkRangeOffsetCheckValue, here to read the encoded
            // value of the target cell.
            int mapX = AtkRangeZNum + offsetX;
            int mapZ = AtkRangeXNum + offsetZ;

            int checkValue = 0;
            if (0 <= mapX && mapX < HitCountZNum && 0 <= mapZ && mapZ < HitCountXNum)
            {
                checkValue = _atkRange0xMAP[mapX, mapZ];
                // checkValue = rangeNo * 16 + pierceNo
                if (checkValue > 0)
                {
                    int rangeNo = checkValue / 16; //rangeType
                    if (rangeNo >= RANGE_MAX)
                    {
                        rangeNo = 255;
                        Debug.LogWarning("error: index over RANGE_MAX");
                    }
                    int pierceNo = checkValue % 16; //pierceNo pierce(貫通)
                    // Walks the whole ray the target cell belongs to in pierce order, starting
                    // from the ray's first cell rather than from the target.
                    IEnumerator<GRIDDATA> enumerator = _rangeList[rangeNo].GetEnumerator();
                    List<UnitAttackManager.ATKOBJDATA> hitList = new List<UnitAttackManager.ATKOBJDATA>();
                    ObjectBase myBase = ObjectList.Instance.GetObject(_atkObjData.registId);
                    while (enumerator.MoveNext())
                    {
                        Vector3 gridPos;
                        // Turns a map index back into a grid position by adding the center and
                        // subtracting the map center (7, 4); for example, center (10, 6) and ray
                        // cell (9, 5) give grid (12, 7).
                        gridPos = new Vector3((centerX + enumerator.Current.x - AtkRangeZNum), 0, (centerZ + enumerator.Current.z - AtkRangeXNum));
                        ObjectBase hitTarget = null;

                        bool isBeHit = GridManager.Instance.GatObjectOnGrid(gridPos, ref hitTarget);
                        if (isBeHit)
                        {
                            // Counts an occupant only if it is not terrain, is on a different team
                            // and is not the attacker.
                            bool isTarget = hitTarget.Team != Battle.Infomation.TeamID.TERRAIN
                                && myBase.Team != hitTarget.Team
                                && !myBase.Equals(hitTarget);
                            if (isTarget)
                            {
                                GridInput.GridManager.ATKOBJ_GRIDDATA objGridData = GridInput.GridManager.Instance.GetGridMapObjGridData(gridPos);
                                // Objects are matched by their attack data, so an object covering
                                // several ray cells counts once.
                                int index = hitList.FindIndex(data => data.IsEqual(objGridData.atkObjData));
                                if (index == -1)
                                {
                                    hitList.Add(objGridData.atkObjData);

                                    // hitCount grows only from the second distinct object on, so
                                    // it equals distinct objects minus one; for example, three
                                    // objects crossed give 2.
                                    if(hitList.Count > 1)
                                    {
                                        hitCount++;
                                    }
                                }
                            }
                        }

                        // The first ray cell whose pierce order equals the target's ends the walk.
                        // It is a hit if a bullet can stop there, and otherwise a miss with a
                        // count of 0.
                        if (enumerator.Current.pierceNo == pierceNo)
                        {
                            if (GridManager.Instance.IsCanBulletStopOnGrid(gridPos, myBase,_gunEmission ))
                            {
                                // Emission type 3 or a single-hit attacker keeps the hit but
                                // reports no extra targets.
                                if((_gunEmission == 3) || myBase.IsSingleHit )
                                {
                                    hitCount = 0;

                                }
                                isHit = true;
                                return;
                            }
                            hitCount = 0;
                            isHit = false;
                            return;
                        }
                        // Any earlier cell a bullet cannot pass through ends the walk as a miss.
                        if (!GridManager.Instance.IsCanBulletPassOnGrid(gridPos, myBase, _gunEmission))
                        {
                            hitCount = 0;
                            isHit = false;
                            return;
                        }
                    }
                }
            }

            // Reached when the cell's value is 0 or less, or when the ray ended without a cell of
            // the target's pierce order; the cleared miss result stands.
            return;
        }

        /// <summary>
        /// The overloads differ only in what they hand back: this one returns the hit flag, the
        /// next also returns the extra-target count through ref, and
        /// AtkRangeCountOffsetValueWithObject returns only the count.
        /// </summary>
        public bool AtkRangeOffsetValueWithObject(int offsetX, int offsetZ, int centerX, int centerZ)
        {
            bool isHit = false;
            int hitCount = 0;
            GetAtkRangeCountOffsetValueWithObject(offsetX, offsetZ, centerX, centerZ, ref isHit, ref hitCount);
            return isHit;
        }

        /// <summary>
        /// hitCount is overwritten, not added to, because the walk clears it first.
        /// </summary>
        public bool AtkRangeOffsetValueWithObject(int offsetX, int offsetZ, int centerX, int centerZ, ref int hitCount)
        {
            bool isHit = false;
            GetAtkRangeCountOffsetValueWithObject(offsetX, offsetZ, centerX, centerZ, ref isHit, ref hitCount);
            return isHit;
        }

        /// <summary>
        /// 攻撃判定したターゲット数を返す。 指定したObject中心から見たアクションレンジと判定する。
        /// </summary>
        /// <param name="offsetX"></param>
        /// <param name="offsetZ"></param>
        /// <param name="centerX"></param>
        /// <param name="centerZ"></param>
        /// <returns></returns>
        public int AtkRangeCountOffsetValueWithObject(int offsetX, int offsetZ, int centerX, int centerZ)
        {
            bool isHit = false;
            int hitCount = 0;
            GetAtkRangeCountOffsetValueWithObject(offsetX, offsetZ, centerX, centerZ, ref isHit, ref hitCount);
            return hitCount;
        }

        /// <summary>
        /// 指定したオフセット位置が攻撃判定範囲かどうかを返す。
        /// </summary>
        /// <param name="offsetX"></param>
        /// <param name="offsetZ"></param>
        public bool IsRangeCheckGridByInputOffsetPos(int offsetX, int offsetZ)
        {
            if (AtkRangeOffsetCheckValue(offsetX, offsetZ))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// オフセット座標値の位置の順序を取得する。
        /// </summary>
        /// <param name="offsetX"></param>
        /// <param name="offsetZ"></param>
        /// <returns></returns>
        public int AtkRangeOffsetOrderValue(int offsetX, int offsetZ)
        {
            // Returns the raw encoded value (rangeNo * 16 + pierceNo, or a master value of 0 or
            // less), and 0 for any offset outside the 15 by 9 map.
            int mapX = AtkRangeZNum + offsetX; // アタックレンジ座標の基準インデックス
            int mapZ = AtkRangeXNum + offsetZ; // 4

            if (0 <= mapX && mapX < HitCountZNum // 15
            && 0 <= mapZ && mapZ < HitCountXNum) // 9
            {
                return _atkRange0xMAP[mapX, mapZ];
            }

            return 0;
        }
        /// <summary>
        /// オフセット位置に判定があるかどうかを返す。
        /// </summary>
        /// <param name="offsetX"></param>
        /// <param name="offsetZ"></param>
        /// <returns></returns>
        public bool AtkRangeOffsetCheckValue(int offsetX, int offsetZ)
        {
            // Offsets outside the map read as false, which is why the ray walk rejects them before
            // it indexes _atkRange0xMAP.
            int mapX = AtkRangeZNum + offsetX; // アタックレンジ座標の基準インデックス
            int mapZ = AtkRangeXNum + offsetZ; // 4

            if (0 <= mapX && mapX < HitCountZNum // 15
            && 0 <= mapZ && mapZ < HitCountXNum) // 9
            {
                return _atkRangeCheckMAP[mapX, mapZ];
            }

            return false;
        }

        /// <summary>
        /// master参照
        /// </summary>
        /// <param name="aId"></param>
        /// <param name="bId"></param>
        /// <param name="emissionSlot"></param>
        /// <returns></returns>
        public static int GetRangeValue(int aId, int bId, int emissionSlot)
        {
            // Slots 1 to 3 read their own master columns; 0 and any unknown slot fall back to the
            // normal range.
            switch (emissionSlot)
            {
                case 0:
                    return g_db.WeaponAtkRangeParam.get_normalRange0xValue(aId, bId);//aID bID
                case 1:
                    return g_db.WeaponAtkRangeParam.get_slot1Range0xValue(aId, bId);
                case 2:
                    return g_db.WeaponAtkRangeParam.get_slot2Range0xValue(aId, bId);
                case 3:
                    return g_db.WeaponAtkRangeParam.get_slot3Range0xValue(aId, bId);
                default:
                    return g_db.WeaponAtkRangeParam.get_normalRange0xValue(aId, bId);
            }
        }

        public static bool GetRangeCheckValue(int aId, int bId, int emissionSlot)
        {
            int c;
            switch (emissionSlot)
            {
                case 0:
                    c = g_db.WeaponAtkRangeParam.get_normalRangeCheckValue(aId, bId);//aID bID
                    break;
                case 1:
                    c = g_db.WeaponAtkRangeParam.get_slot1RangeCheckValue(aId, bId);
                    break;
                case 2:
                    c = g_db.WeaponAtkRangeParam.get_slot2RangeCheckValue(aId, bId);
                    break;
                case 3:
                    c = g_db.WeaponAtkRangeParam.get_slot3RangeCheckValue(aId, bId);
                    break;
                default:
                    c = g_db.WeaponAtkRangeParam.get_normalRangeCheckValue(aId, bId);
                    break;
            }

            // Any master value of 1 or more counts as set; 0 and negative values do not.
            if (c >= 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// One ray cell: x and z are indices into the value map, not grid coordinates, and pierceNo
        /// is the cell's order within its ray.
        /// </summary>
        public struct GRIDDATA
        {
            public int x;
            public int z;
            public int pierceNo;
        }

        private class PierceSort : IComparer<GRIDDATA>
        {
            /// <summary>
            /// Orders cells by ascending pierceNo only. List.Sort is not stable, so cells that
            /// share a pierce order may end up in any order.
            /// </summary>
            public int Compare(GRIDDATA left, GRIDDATA right)
            {
                if (left.pierceNo > right.pierceNo)
                {
                    return 1;
                }
                else if (left.pierceNo < right.pierceNo)
                {
                    return -1;
                }

                return 0;
            }
        }
    }

}
