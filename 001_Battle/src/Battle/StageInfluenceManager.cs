using UnityEngine;
using System.Collections.Generic;
using System;

namespace Battle
{
    /// <summary>
    /// Singleton list of objects on grid cells; each one decides whether units can enter, pass or
    /// shoot through its cell.
    /// </summary>
    public class StageInfluenceManager : TBsingletonMonoBehaviour<StageInfluenceManager>
    {
        public bool isInitialized
        {
            get{ return this._isInitialized; }
        }
        
        bool _isInitialized = false;

        [SerializeField]
        List<StageInfluenceObject> stageInfList;

        void Awake()
        {
            if( this != TBsingletonMonoBehaviour<StageInfluenceManager>.Instance)
            {
                Destroy(this);
                return;
            }
            
            this._isInitialized = false;
        }

        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
		public static StageInfluenceManager CreateInstance(GameObject root)
        {
            var temp = new GameObject("StageInfluenceManager");
            temp.transform.parent = root.transform;
            
            var stageInfluenceManager = temp.AddComponent<StageInfluenceManager>();
            stageInfluenceManager.Initialize();
            
            return stageInfluenceManager;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            this.stageInfList = new List<StageInfluenceObject>();
            
            this._isInitialized = true;
        }

        /// <summary>
        /// Is create object.
        /// </summary>
        /// <returns><c>true</c> any alive is false, <c>false</c> otherwise.</returns>
        public bool IsCreateObject(StageInfluenceObject.ObjectData objData)
        {
            //マップ外にオブジェクト生成(生成しない)
            if(!this.CheckInGrid(objData.uniqueData.gridMapX, objData.uniqueData.gridMapY))
            {
                return false;
            }
            
            //生成地点が条件にあってないなら生成しない
            if(!objData.IsCreateOnGridRange())
            {
                return false;
            }
            
            //生成地点に既に同じオブジェクトあるなら生成しない。
            if(this.IsExistObject(objData.uniqueData.gridMapX, objData.uniqueData.gridMapY))
            {
                return false;
            }
            
            // A cell that already holds a map object (mapObjectID other than -1) is rejected too.
            if(GridInput.GridManager.Instance.gridDataMap[objData.uniqueData.gridMapX, objData.uniqueData.gridMapY].mapObjectID != -1)
            {
                return false;
            }
            
            return true;
        }

        bool CheckInGrid(int gridPosX, int gridPosY)
        {
            bool inGrid = true;
            
            if(gridPosX < 1 || gridPosX >= GridInput.GridManager.Instance.GRID_WIDTH - 1)
            {
                inGrid = false;
            }
            
            if(gridPosY < 1 || gridPosY >= GridInput.GridManager.Instance.GRID_HEIGHT - 1)
            {
                inGrid = false;
            }
            
            return inGrid;
        }

        /// <summary>
        /// Creates the object.
        /// </summary>
        public bool CreateObject(StageInfluenceObject.ObjectData objData)
        {
            //instanceを生成できるなら生成する
            if(!this.IsCreateObject(objData))
            {
                return false;
            }
            
            var tempObj = new StageInfluenceObject(objData);
            tempObj.Alive();
            this.stageInfList.Add(tempObj);
            
            return true;
        }

        /// <summary>
        /// Determines whether this instance is can enter the specified gridMapX gridMapY playerObj.
        /// </summary>
        /// <returns><c>true</c> if this instance is can enter the specified gridMapX gridMapY playerObj; otherwise, <c>false</c>.</returns>
        /// <param name="gridMapX">Grid map x.</param>
        /// <param name="gridMapY">Grid map y.</param>
        /// <param name="playerObj">Player object.</param>
        public bool IsCanEnter(int gridMapX, int gridMapY, ObjectBase playerObj)
        {
            var infList = this.GetStageInfList(gridMapX, gridMapY);
            
            // TrueForAll is true on an empty list, so a cell with no objects allows entering,
            // passing and shooting.
            return infList.TrueForAll(x => x.IsCanEnter(playerObj));
        }

        /// <summary>
        /// Determines whether this instance is can pass the specified gridMapX gridMapY playerObj.
        /// </summary>
        /// <returns><c>true</c> if this instance is can pass the specified gridMapX gridMapY playerObj; otherwise, <c>false</c>.</returns>
        /// <param name="gridMapX">Grid map x.</param>
        /// <param name="gridMapY">Grid map y.</param>
        /// <param name="playerObj">Player object.</param>
        public bool IsCanPass(int gridMapX, int gridMapY, ObjectBase playerObj)
        {
            var infList = this.GetStageInfList(gridMapX, gridMapY);
            
            return infList.TrueForAll(x => x.IsCanPass(playerObj));
        }

        /// <summary>
        /// Determines whether this instance is can obstruct_and_penetrate the specified gridMapX gridMapY playerObj gunEmissionDir.
        /// </summary>
        /// <param name="gridMapX">Grid map x.</param>
        /// <param name="gridMapY">Grid map y.</param>
        /// <param name="playerObj">Player object.</param>
        /// <param name="gunEmissionDir">Gun emission dir.</param>
        public bool IsCanPenetrate(int gridMapX, int gridMapY, ObjectBase playerObj, int gunEmissionDir)
        {
            var infList = this.GetStageInfList(gridMapX, gridMapY);
            
            return infList.TrueForAll(x => x.IsCanPenetrate(playerObj, gunEmissionDir));
        }

        /// <summary>
        /// PassedNotices the specified teamType passedType.(Notice == true)
        /// </summary>
        /// <param name="teamType">Team type.</param>
        /// <param name="passedType">Passed type.</param>
        public void PassedNotice(StageInfluenceObject.FixDataBase.TeamTypeInPassedNotice teamType, StageInfluenceObject.FixDataBase.PassedTypeInPassedNotice passedType)
        {
            // Objects may mark themselves dead during the notice; they are removed only after the
            // whole list has been notified.
            this.stageInfList.ForEach(x => x.PassedNotice(teamType, passedType));
            
            //非アクティブ化したのは消去する
            this.stageInfList.RemoveAll(x => x.IsAlive() == false);
        }

        /// <summary>
        /// Creates the object at once.
        /// </summary>
        /// <param name="objData">Object data.</param>
        public void CreateAllObject(StageInfluenceObject.ObjectData objData)
        {
            for(int x = 0; x < GridInput.GridManager.Instance.GRID_WIDTH; x++)
            {
                for(int y = 0; y < GridInput.GridManager.Instance.GRID_HEIGHT; y++)
                {
                    objData.uniqueData.gridMapX = x;
                    objData.uniqueData.gridMapY = y;
                    this.CreateObject(objData);
                }
            }
        }

        /// <summary>
        /// Dead the specified gridMapX and gridMapY.
        /// </summary>
        /// <param name="gridMapX">Grid map x.</param>
        /// <param name="gridMapY">Grid map y.</param>
        public void Dead(int gridMapX, int gridMapY)
        {
            var temp = this.GetStageInfList(gridMapX, gridMapY);
            temp.ForEach(x => x.Dead());
            
            this.stageInfList.RemoveAll(x => x.IsAlive() == false);
        }

        /// <summary>
        /// Deads all.
        /// </summary>
        public void DeadAll()
        {
            this.stageInfList.ForEach(x => x.Dead());
            
            this.stageInfList.RemoveAll(x => x.IsAlive() == false);
        }

        /// <summary>
        /// Gets the can create object list.
        /// </summary>
        /// <returns>The can create object list.</returns>
        public List<StageInfluenceObject.ObjectData> GetCanCreateObjectDataList(StageInfluenceObject.ObjectData objData, bool isShuffle)
        {
            var canCreateList = new List<StageInfluenceObject.ObjectData>();
            
            for(int x = 0; x < GridInput.GridManager.Instance.GRID_WIDTH; x++)
            {
                for(int y = 0; y < GridInput.GridManager.Instance.GRID_HEIGHT; y++)
                {
                    // If ObjectData is a reference type, every entry added is the same instance
                    // and ends with the last cell's coordinates; only a struct copies each cell's
                    // position.
                    objData.uniqueData.gridMapX = x;
                    objData.uniqueData.gridMapY = y;
                    if(this.IsCreateObject(objData))
                    {
                        canCreateList.Add(objData);
                    }
                }
            }
            
            //オブジェクトの座標をシャッフルする
            if(isShuffle)
            {
                int sizeList = canCreateList.Count;
                // Fisher-Yates shuffle; CalculateRandom(n) returns 0 to n-1, so +1 lets an element
                // stay in place.
                while(sizeList > 1)
                {
                    sizeList--;
                    int randomPos = SystemInfomation.CalculateRandom(sizeList+1);//0以上n未満によるランダムの修正(0~nとしたいため+1を行う)
                    var temp = canCreateList[randomPos];
                    canCreateList[randomPos] = canCreateList[sizeList];
                    canCreateList[sizeList] = temp;
                }
            }
            
            return canCreateList;
        }
        
        /// <summary>
        /// Check region is exist object.
        /// </summary>
        /// <returns><c>true</c>, if exist object was checked, <c>false</c> otherwise.</returns>
        /// <param name="gridMapX">Grid map x.</param>
        /// <param name="gridMapY">Grid map y.</param>
        public bool IsExistObject(int gridMapX, int gridMapY)
        {
            var temp = this.GetStageInfList(gridMapX, gridMapY);
            
            var count = temp.Count;
            if(count >= 1)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Gets the stage inf list.
        /// </summary>
        /// <returns>The stage inf list.</returns>
        /// <param name="gridMapX">Grid map x.</param>
        /// <param name="gridMapY">Grid map y.</param>
        List<StageInfluenceObject> GetStageInfList(int gridMapX, int gridMapY)
        {
            //同じ配置の組み合わせのものを取得
            List<StageInfluenceObject> result = null;
            result = this.stageInfList.FindAll(x => x.GetGridMapX()==gridMapX && x.GetGridMapY()==gridMapY);
            
            return result;
        }

        /// <summary>
        /// Check any object are setted.
        /// </summary>
        /// <returns><c>true</c>, if at least one was exist, <c>false</c> otherwise.</returns>
        public bool IsExistObject()
        {
            var count = this.stageInfList.Count;
            if(count >= 1)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Gets the stage influence object list.
        /// </summary>
        /// <returns>The stage influence object list.</returns>
        public List<StageInfluenceObject> GetStageInfluenceObjectList()
        {
            // Returns the live list itself, not a copy, so changes made by callers affect this
            // manager.
            return this.stageInfList;
        }

        /// <summary>
        /// Creates the objects.
        /// </summary>
        /// <param name="objData">Object data.</param>
        public void CreateObjects(StageInfluenceObject.ObjectData[] objData)
        {
            foreach(var i_obj in objData)
            {
                this.CreateObject(i_obj);
            }
        }
    }
}
