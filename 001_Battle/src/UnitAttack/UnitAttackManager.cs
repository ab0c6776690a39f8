/*
 * Defines the value types that identify an attack target and keeps a single live instance of the
 * manager component. ATKOBJDATA pairs a target kind with a registration id. OBJDATA adds the id of
 * the grid element the target is registered on, and OBJDATA_WITH_GRIDPOS adds that grid's X and Z.
 * AtkObjData_And_Hp pairs an ATKOBJDATA with an hp value in a class, so every holder of one
 * instance shares the same hp. The equality checks compare field by field, and OBJDATA delegates
 * its kind check to ATKOBJDATA.
 */
using UnityEngine;

namespace UnitAttack
{
	public class UnitAttackManager: TBsingletonMonoBehaviour<UnitAttackManager>
	{
		//===================================================================
		// 列挙リスト
		//===================================================================
		public enum ATKOBJTYPE{
			/// <summary>
			/// NONE, together with registId -1 from GetNoneData, stands for an empty entry that
			/// names no target.
			/// </summary>
			NONE,
			UNIT,		// ユニット
			STAGEOBJ,	// ステージオブジェクト
			LARGEBOSS_UNIT, // ラージボスユニット
		}

		//===================================================================
		// 構造体リスト
		//===================================================================
		/// <summary>
		///  攻撃対象になるオブジェクトのユニットの判別用IDなどの登録情報
		/// </summary>
		public struct ATKOBJDATA{
			// ユニット種類
			public ATKOBJTYPE 	atkObjType;
			// ユニットの場合はユニットリストに登録されたID(キー)
			// ステージオブジェクトの場合は、StageObjectManagerの攻撃管理のためのID
			//   gameObject.GetInstanceID()を使って、Keyを作ると環境によってはマイナス値や長い値になって、KeyをFloatに変換時
			//   精度が落ちて、ほかのオブジェクトのKeyと重複してしまう可能性がでてくるため。
			public int	registId;

			// --------------------------------------------------------------------
			/// <summary>
			///  独自のコンストラクタ
			/// </summary>
			public ATKOBJDATA(ATKOBJTYPE arg_atkObjType, int arg_registId)
			{
				atkObjType 	= arg_atkObjType	;
				registId		= arg_registId	;
			}
			// --------------------------------------------------------------------
            /// <summary>
            /// 引数のデータと同じかどうか
            /// </summary>

            public bool IsEqual(ATKOBJDATA data)
			{
				// Both fields must match, so (UNIT, 5) and (STAGEOBJ, 5) are different targets
				// even though they share the id 5.
				if (atkObjType == data.atkObjType && registId == data.registId)
				{
					return true;
				}
				return false;
			}

			// --------------------------------------------------------------------
			public static ATKOBJDATA GetNoneData()
			{
				// Any NONE entry with registId -1 passes IsEqual against this value, so it can be
				// used as the empty marker.
				ATKOBJDATA data = new ATKOBJDATA(ATKOBJTYPE.NONE, -1);
				return data;
			}
		}

		//===================================================================
		// クラスリスト
		//===================================================================
		/// <summary>
		/// 攻撃対象になるオブジェクトのユニットの判別用IDなどの登録情報+HPのペア
		///  ランダムで使用する時にポインタで保持するのに使用する
		/// </summary>
		public class AtkObjData_And_Hp{
			public ATKOBJDATA	atkObjData;	// ユニット種類に関するデータ
			public int			hp;			// hp

			/// <summary>
			/// Because this is a class, hp changed through one reference is seen by every list or
			/// variable holding that same instance.
			/// </summary>
			public AtkObjData_And_Hp(ATKOBJDATA arg_atkObjData, int arg_hp)
			{
				atkObjData	= arg_atkObjData;
				hp			= arg_hp;
			}
		}

		//===================================================================
		// 構造体リスト
		//===================================================================
		/// <summary>
		/// 攻撃対象になり得るオブジェクトの情報
		/// </summary>
		public struct OBJDATA {
			public ATKOBJDATA		atkObjData;		// 攻撃対象の種類
			public int				gridRegistId;	// 攻撃対象が登録されているグリッド要素のID

			// ------------------------------------------------------
			/// <summary>
			/// 独自コンストラクタ
			/// </summary>
			public OBJDATA(ATKOBJDATA data, int arg_gridRegistId)
			{
				atkObjData		= data;
				gridRegistId	= arg_gridRegistId;
			}
			// ------------------------------------------------------
            /// <summary>
            /// 引数のデータと同じかどうか
            /// </summary>
            public bool IsEqual(OBJDATA data)
			{
				// The same target registered on two grid elements gives two unequal values, e.g.
				// gridRegistId 3 and 4 with an identical atkObjData.
				if (atkObjData.IsEqual(data.atkObjData) == true && gridRegistId == data.gridRegistId){
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// 攻撃対象になり得るオブジェクトの情報
		/// </summary>
		public struct OBJDATA_WITH_GRIDPOS {
			/// <summary>
			/// The X and Z describe where the grid element named by objData.gridRegistId lies.
			/// </summary>
			public OBJDATA 	objData;	// 攻撃対象の種類
			public int 		gridX;		// 攻撃対象が登録されているグリッドのX座標
			public int 		gridZ;		// 攻撃対象が登録されているグリッドのZ座標

			// ------------------------------------------------------
			/// <summary>
			/// 独自コンストラクタ
			/// </summary>
			public OBJDATA_WITH_GRIDPOS(OBJDATA arg_objData, int arg_gridX, int arg_gridZ)
			{
				objData		= arg_objData;
				gridX		= arg_gridX;
				gridZ		= arg_gridZ;
			}
		}

		//===================================================================
		// 非静的メンバ関数
		//===================================================================
		/// <summary>
		/// 起動時の処理
		/// </summary>
		void Awake()
		{
			// 破壊時タイミングで削除されるインスタンスの場合は、インスタンスを削除する
			if (this != Instance) {
				// Destroy(this) removes only this component, not its GameObject, and the return
				// skips whatever would run after the check.
				Destroy(this);
				return;
			}
		}
		/// <summary>
		///  初期化
		/// </summary>
		public void Initialize()
		{
		}
	}
}
