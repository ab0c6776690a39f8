/*
 * Holds the setup data for a battle and moves it between objects and a zalvano.EndianStream. The
 * layout is four counted sections of nested records or ints, then an enum for the player's
 * registration id, an enum for the battle type, the seed and the mission id, then a counted list
 * of player ids, then resultDataUId, continueKey and continueDia. Every array is allocated at its
 * full capacity (8, 6, 4, 4 and 4 slots) when the object is built. This lets get fill slots in
 * place without allocating. Each paired _len field says how many leading slots are in use, and
 * length, get and set walk only those slots.
 */
using System;
using zalvano;

namespace RPCMAIN
{
	/// <summary>
	/// The constructors enforce the capacities: 8 unit records, 6 friend ids, 4 player records, 4
	/// co-op records and 4 action-order ids.
	/// </summary>
	public class GAME_INIT_INFO
	{
		/// <summary>
		/// Always 8 slots, each holding an object. Only the first initBattleUnitClassDataDict_len
		/// slots are serialized.
		/// </summary>
		public RPC_InitBattleUnitClassData[] initBattleUnitClassDataDict;
		public uint initBattleUnitClassDataDict_len;

		/// <summary>
		/// Holds up to 6 ints. Slots from friendBattleUnitList_len onward keep their old or default
		/// values and are never written to the stream.
		/// </summary>
		public int[] friendBattleUnitList;
		public uint friendBattleUnitList_len;

		public RPC_InitBattlePlayerClassData[] initBattlePlayerClassDataDict;
		public uint initBattlePlayerClassDataDict_len;

		/// <summary>
		/// Holds 4 slots, like initBattlePlayerClassDataDict, with a separate count. The two
		/// lengths are never checked against each other.
		/// </summary>
		public RPC_InitCoOpBattleDataPerInitBattleUnitClassData[] initCoOpBattleDataPerInitBattleUnitClassDataDict;
		public uint initCoOpBattleDataPerInitBattleUnitClassDataDict_len;

		/// <summary>
		/// On the wire, both enum fields go through their Helper classes rather than stream.get or
		/// stream.put directly.
		/// </summary>
		public RPC_BATTLE_PLAYER_REGIST_ID_ENUM myInitBattlePlayerRegistId;

		public RPC_BATTLE_TYPE_ENUM initBattleType;

		public int initRandamSeed;
		public int missionId;

		/// <summary>
		/// Holds up to 4 player ids. playerIdByActionOrder_len gives how many are valid.
		/// </summary>
		public int[] playerIdByActionOrder;
		public uint playerIdByActionOrder_len;

		/// <summary>
		/// This is the only 8-byte scalar in the record. length adds 8 for it.
		/// </summary>
		public ulong resultDataUId;
		public int continueKey;
		public int continueDia;

		/// <summary>
		/// Every _len field starts at 0. A new instance therefore serializes as counts and scalars
		/// only, yet it already has every slot allocated, so it can be passed straight to get.
		/// </summary>
		public GAME_INIT_INFO ()
		{
			this.initBattleUnitClassDataDict = new RPC_InitBattleUnitClassData[8];
			for (uint i = 0; i < 8; i++)
				this.initBattleUnitClassDataDict [i] = new RPC_InitBattleUnitClassData ();
			this.friendBattleUnitList = new int[6];
			this.initBattlePlayerClassDataDict = new RPC_InitBattlePlayerClassData[4];
			for (uint i = 0; i < 4; i++)
				this.initBattlePlayerClassDataDict [i] = new RPC_InitBattlePlayerClassData ();
			this.initCoOpBattleDataPerInitBattleUnitClassDataDict = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData[4];
			for (uint i = 0; i < 4; i++)
				this.initCoOpBattleDataPerInitBattleUnitClassDataDict [i] = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData ();
			this.playerIdByActionOrder = new int[4];
		}

		/// <summary>
		/// Each source array must hold at least as many elements as its length argument, or
		/// indexing it throws. Items past the given length are not read.
		/// </summary>
		public GAME_INIT_INFO (RPC_InitBattleUnitClassData[] _initBattleUnitClassDataDict, uint _initBattleUnitClassDataDict_len , int[] _friendBattleUnitList, uint _friendBattleUnitList_len , RPC_InitBattlePlayerClassData[] _initBattlePlayerClassDataDict, uint _initBattlePlayerClassDataDict_len , RPC_InitCoOpBattleDataPerInitBattleUnitClassData[] _initCoOpBattleDataPerInitBattleUnitClassDataDict, uint _initCoOpBattleDataPerInitBattleUnitClassDataDict_len , RPC_BATTLE_PLAYER_REGIST_ID_ENUM _myInitBattlePlayerRegistId , RPC_BATTLE_TYPE_ENUM _initBattleType , int _initRandamSeed , int _missionId , int[] _playerIdByActionOrder, uint _playerIdByActionOrder_len , ulong _resultDataUId , int _continueKey , int _continueDia )
		{
			this.initBattleUnitClassDataDict_len = _initBattleUnitClassDataDict_len;
			// The count is stored before it is checked. If it is over capacity, the constructor
			// throws and no instance is returned.
			if (_initBattleUnitClassDataDict_len > 8)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(arg) : _initBattleUnitClassDataDict_len");
			// Slots below the count get copies made by the element type's copy constructor. The
			// remaining slots get fresh default objects, so no slot is left null.
			this.initBattleUnitClassDataDict = new RPC_InitBattleUnitClassData[8];
			for (uint i = 0; i < 8; i++) {
				if (i >= _initBattleUnitClassDataDict_len)
					this.initBattleUnitClassDataDict [i] = new RPC_InitBattleUnitClassData ();
				else
					this.initBattleUnitClassDataDict [i] = new RPC_InitBattleUnitClassData (_initBattleUnitClassDataDict [i]);
			}
			this.friendBattleUnitList_len = _friendBattleUnitList_len;
			if (_friendBattleUnitList_len > 6)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(arg) : _friendBattleUnitList_len");
			this.friendBattleUnitList = new int[6];
			// The int lists copy only the first _len values and stop. For example, a length of 3
			// copies indexes 0 to 2 and leaves indexes 3 to 5 at 0.
			for (uint i = 0; i < 6; i++) {
				if (i >= _friendBattleUnitList_len)
					break;
				this.friendBattleUnitList [i] = _friendBattleUnitList [i];
			}
			this.initBattlePlayerClassDataDict_len = _initBattlePlayerClassDataDict_len;
			if (_initBattlePlayerClassDataDict_len > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(arg) : _initBattlePlayerClassDataDict_len");
			this.initBattlePlayerClassDataDict = new RPC_InitBattlePlayerClassData[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= _initBattlePlayerClassDataDict_len)
					this.initBattlePlayerClassDataDict [i] = new RPC_InitBattlePlayerClassData ();
				else
					this.initBattlePlayerClassDataDict [i] = new RPC_InitBattlePlayerClassData (_initBattlePlayerClassDataDict [i]);
			}
			this.initCoOpBattleDataPerInitBattleUnitClassDataDict_len = _initCoOpBattleDataPerInitBattleUnitClassDataDict_len;
			if (_initCoOpBattleDataPerInitBattleUnitClassDataDict_len > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(arg) : _initCoOpBattleDataPerInitBattleUnitClassDataDict_len");
			this.initCoOpBattleDataPerInitBattleUnitClassDataDict = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= _initCoOpBattleDataPerInitBattleUnitClassDataDict_len)
					this.initCoOpBattleDataPerInitBattleUnitClassDataDict [i] = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData ();
				else
					this.initCoOpBattleDataPerInitBattleUnitClassDataDict [i] = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData (_initCoOpBattleDataPerInitBattleUnitClassDataDict [i]);
			}
			this.myInitBattlePlayerRegistId = _myInitBattlePlayerRegistId;
			this.initBattleType = _initBattleType;
			this.initRandamSeed = _initRandamSeed;
			this.missionId = _missionId;
			// This check comes after the scalar fields are assigned, but a throw still means no
			// instance is returned.
			this.playerIdByActionOrder_len = _playerIdByActionOrder_len;
			if (_playerIdByActionOrder_len > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(arg) : _playerIdByActionOrder_len");
			this.playerIdByActionOrder = new int[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= _playerIdByActionOrder_len)
					break;
				this.playerIdByActionOrder [i] = _playerIdByActionOrder [i];
			}
			this.resultDataUId = _resultDataUId;
			this.continueKey = _continueKey;
			this.continueDia = _continueDia;
		}

		/// <summary>
		/// Copies a deep structure. Each used nested record is rebuilt through its copy
		/// constructor, and unused slots get new defaults instead of being copied. The source's
		/// counts are re-checked against the capacities, so a copy whose _len field was raised past
		/// capacity throws here.
		/// </summary>
		public GAME_INIT_INFO (GAME_INIT_INFO copy)
		{
			this.initBattleUnitClassDataDict_len = copy.initBattleUnitClassDataDict_len;
			if (copy.initBattleUnitClassDataDict_len > 8)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(copy) : initBattleUnitClassDataDict_len");
			this.initBattleUnitClassDataDict = new RPC_InitBattleUnitClassData[8];
			for (uint i = 0; i < 8; i++) {
				if (i >= copy.initBattleUnitClassDataDict_len)
					this.initBattleUnitClassDataDict [i] = new RPC_InitBattleUnitClassData ();
				else
					this.initBattleUnitClassDataDict [i] = new RPC_InitBattleUnitClassData (copy.initBattleUnitClassDataDict [i]);
			}
			this.friendBattleUnitList_len = copy.friendBattleUnitList_len;
			if (copy.friendBattleUnitList_len > 6)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(copy) : friendBattleUnitList_len");
			this.friendBattleUnitList = new int[6];
			for (uint i = 0; i < 6; i++) {
				if (i >= copy.friendBattleUnitList_len)
					break;
				this.friendBattleUnitList [i] = copy.friendBattleUnitList [i];
			}
			this.initBattlePlayerClassDataDict_len = copy.initBattlePlayerClassDataDict_len;
			if (copy.initBattlePlayerClassDataDict_len > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(copy) : initBattlePlayerClassDataDict_len");
			this.initBattlePlayerClassDataDict = new RPC_InitBattlePlayerClassData[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= copy.initBattlePlayerClassDataDict_len)
					this.initBattlePlayerClassDataDict [i] = new RPC_InitBattlePlayerClassData ();
				else
					this.initBattlePlayerClassDataDict [i] = new RPC_InitBattlePlayerClassData (copy.initBattlePlayerClassDataDict [i]);
			}
			this.initCoOpBattleDataPerInitBattleUnitClassDataDict_len = copy.initCoOpBattleDataPerInitBattleUnitClassDataDict_len;
			if (copy.initCoOpBattleDataPerInitBattleUnitClassDataDict_len > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(copy) : initCoOpBattleDataPerInitBattleUnitClassDataDict_len");
			this.initCoOpBattleDataPerInitBattleUnitClassDataDict = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= copy.initCoOpBattleDataPerInitBattleUnitClassDataDict_len)
					this.initCoOpBattleDataPerInitBattleUnitClassDataDict [i] = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData ();
				else
					this.initCoOpBattleDataPerInitBattleUnitClassDataDict [i] = new RPC_InitCoOpBattleDataPerInitBattleUnitClassData (copy.initCoOpBattleDataPerInitBattleUnitClassDataDict [i]);
			}
			this.myInitBattlePlayerRegistId = copy.myInitBattlePlayerRegistId;
			this.initBattleType = copy.initBattleType;
			this.initRandamSeed = copy.initRandamSeed;
			this.missionId = copy.missionId;
			this.playerIdByActionOrder_len = copy.playerIdByActionOrder_len;
			if (copy.playerIdByActionOrder_len > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO Constructor(copy) : playerIdByActionOrder_len");
			this.playerIdByActionOrder = new int[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= copy.playerIdByActionOrder_len)
					break;
				this.playerIdByActionOrder [i] = copy.playerIdByActionOrder [i];
			}
			this.resultDataUId = copy.resultDataUId;
			this.continueKey = copy.continueKey;
			this.continueDia = copy.continueDia;
		}

		/// <summary>
		/// Returns the byte count that set would produce, under two assumptions: each enum takes 4
		/// bytes, and each nested record takes what that record's length method reports. With every
		/// count at 0 the total is 52 bytes: 4 counts of 4 bytes, 4 fields of 4 bytes, 4 for the
		/// action-order count, 8 for resultDataUId and 4 each for continueKey and continueDia.
		/// Three friend ids add 12, giving 64.
		/// </summary>
		public static uint length (GAME_INIT_INFO param)
		{
			uint len = 0;

			// Each counted section costs a 4-byte count followed by its used items.
			len += 4; // for param.initBattleUnitClassDataDict_len
			for (uint i = 0; i < param.initBattleUnitClassDataDict_len; i++)
				len += RPC_InitBattleUnitClassData.length (param.initBattleUnitClassDataDict [i]);

			len += 4; // for param.friendBattleUnitList_len
			// Int lists cost 4 bytes per used entry.
			len += 4 * param.friendBattleUnitList_len;

			len += 4; // for param.initBattlePlayerClassDataDict_len
			for (uint i = 0; i < param.initBattlePlayerClassDataDict_len; i++)
				len += RPC_InitBattlePlayerClassData.length (param.initBattlePlayerClassDataDict [i]);

			len += 4; // for param.initCoOpBattleDataPerInitBattleUnitClassDataDict_len
			for (uint i = 0; i < param.initCoOpBattleDataPerInitBattleUnitClassDataDict_len; i++)
				len += RPC_InitCoOpBattleDataPerInitBattleUnitClassData.length (param.initCoOpBattleDataPerInitBattleUnitClassDataDict [i]);

			// This hardcodes 4 bytes for each enum, while get and set add whatever the helper
			// classes return.
			len += 4; // for param.myInitBattlePlayerRegistId
			len += 4; // for param.initBattleType
			len += 4; // for param.initRandamSeed
			len += 4; // for param.missionId

			len += 4; // for param.playerIdByActionOrder_len
			len += 4 * param.playerIdByActionOrder_len;

			len += 8; // for param.resultDataUId
			len += 4; // for param.continueKey
			len += 4; // for param.continueDia
			return len;
		}

		/// <summary>
		/// Decodes into an existing instance whose arrays are already allocated, such as one made
		/// by the parameterless constructor. Fields are read in exactly the order set writes them,
		/// and the return value is the number of bytes consumed.
		/// </summary>
		public static uint get (zalvano.EndianStream stream, GAME_INIT_INFO param)
		{
			uint len = 0;

			uint count;

			// The shared count variable is read and checked against capacity before it is stored
			// in a _len field. This keeps the following loop inside the preallocated array.
			stream.get (out count);
			// A count over capacity throws at this point. Sections read earlier have already
			// overwritten their fields in param, so a failed read leaves the object partly
			// updated.
			if (count > 8)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO get : initBattleUnitClassDataDict_len");
			param.initBattleUnitClassDataDict_len = count;
			len += 4;
			// Nested records decode into the existing slot objects, and each one returns its own
			// byte count.
			for (uint i = 0; i < param.initBattleUnitClassDataDict_len; i++)
				len += RPC_InitBattleUnitClassData.get (stream, param.initBattleUnitClassDataDict [i]);

			stream.get (out count);
			if (count > 6)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO get : friendBattleUnitList_len");
			param.friendBattleUnitList_len = count;
			len += 4;
			// The ints fill the first count slots. Later slots keep whatever they held before the
			// read.
			for (uint i = 0; i < param.friendBattleUnitList_len; i++)
				stream.get (out param.friendBattleUnitList [i]);
			len += 4 * param.friendBattleUnitList_len;

			stream.get (out count);
			if (count > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO get : initBattlePlayerClassDataDict_len");
			param.initBattlePlayerClassDataDict_len = count;
			len += 4;
			for (uint i = 0; i < param.initBattlePlayerClassDataDict_len; i++)
				len += RPC_InitBattlePlayerClassData.get (stream, param.initBattlePlayerClassDataDict [i]);

			stream.get (out count);
			if (count > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO get : initCoOpBattleDataPerInitBattleUnitClassDataDict_len");
			param.initCoOpBattleDataPerInitBattleUnitClassDataDict_len = count;
			len += 4;
			for (uint i = 0; i < param.initCoOpBattleDataPerInitBattleUnitClassDataDict_len; i++)
				len += RPC_InitCoOpBattleDataPerInitBattleUnitClassData.get (stream, param.initCoOpBattleDataPerInitBattleUnitClassDataDict [i]);

			// The enums are decoded by helper classes. Their returned sizes are added rather than
			// a fixed 4.
			len += HelperRPC_BATTLE_PLAYER_REGIST_ID_ENUM.get (stream, out param.myInitBattlePlayerRegistId);
			len += HelperRPC_BATTLE_TYPE_ENUM.get (stream, out param.initBattleType);
			stream.get (out param.initRandamSeed);
			len += 4;
			stream.get (out param.missionId);
			len += 4;

			// The action-order list has the same count check and layout as the friend list, with a
			// capacity of 4.
			stream.get (out count);
			if (count > 4)
				throw new ArgumentOutOfRangeException ("In GAME_INIT_INFO get : playerIdByActionOrder_len");
			param.playerIdByActionOrder_len = count;
			len += 4;
			for (uint i = 0; i < param.playerIdByActionOrder_len; i++)
				stream.get (out param.playerIdByActionOrder [i]);
			len += 4 * param.playerIdByActionOrder_len;

			// Reads the 8-byte id, then the two 4-byte ints that close the record.
			stream.get (out param.resultDataUId);
			len += 8;
			stream.get (out param.continueKey);
			len += 4;
			stream.get (out param.continueDia);
			len += 4;
			return len;
		}

		/// <summary>
		/// Encodes the fields in the same order get reads them and returns the bytes written. The
		/// _len fields are written as they stand, without a capacity check, and each one controls
		/// how many items follow it.
		/// </summary>
		public static uint set (zalvano.EndianStream stream, GAME_INIT_INFO param)
		{
			uint len = 0;

			// The count goes out before its items, so a reader can size the following loop.
			stream.put (param.initBattleUnitClassDataDict_len);
			len += 4;
			for (uint i = 0; i < param.initBattleUnitClassDataDict_len; i++)
				len += RPC_InitBattleUnitClassData.set (stream, param.initBattleUnitClassDataDict [i]);

			stream.put (param.friendBattleUnitList_len);
			len += 4;
			// Only the used entries are written. Unused slots never reach the stream.
			for (uint i = 0; i < param.friendBattleUnitList_len; i++)
				stream.put (param.friendBattleUnitList [i]);
			len += 4 * param.friendBattleUnitList_len;

			stream.put (param.initBattlePlayerClassDataDict_len);
			len += 4;
			for (uint i = 0; i < param.initBattlePlayerClassDataDict_len; i++)
				len += RPC_InitBattlePlayerClassData.set (stream, param.initBattlePlayerClassDataDict [i]);

			stream.put (param.initCoOpBattleDataPerInitBattleUnitClassDataDict_len);
			len += 4;
			for (uint i = 0; i < param.initCoOpBattleDataPerInitBattleUnitClassDataDict_len; i++)
				len += RPC_InitCoOpBattleDataPerInitBattleUnitClassData.set (stream, param.initCoOpBattleDataPerInitBattleUnitClassDataDict [i]);

			// The enum sizes come from the helper classes, which is why this method's total can
			// differ from length if a helper writes something other than 4 bytes.
			len += HelperRPC_BATTLE_PLAYER_REGIST_ID_ENUM.set (stream, param.myInitBattlePlayerRegistId);
			len += HelperRPC_BATTLE_TYPE_ENUM.set (stream, param.initBattleType);
			stream.put (param.initRandamSeed);
			len += 4;
			stream.put (param.missionId);
			len += 4;

			stream.put (param.playerIdByActionOrder_len);
			len += 4;
			for (uint i = 0; i < param.playerIdByActionOrder_len; i++)
				stream.put (param.playerIdByActionOrder [i]);
			len += 4 * param.playerIdByActionOrder_len;

			// The record ends with the 8-byte resultDataUId followed by continueKey and
			// continueDia.
			stream.put (param.resultDataUId);
			len += 8;
			stream.put (param.continueKey);
			len += 4;
			stream.put (param.continueDia);
			len += 4;
			return len;
		}
	}
}
