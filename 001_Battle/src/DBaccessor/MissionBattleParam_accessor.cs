/*
 * Loads 88-byte MissionBattleParam records and serves each field by record number. A record is
 * seventeen scalar values followed by five capture sprite name offsets. missionName and each
 * captureSpriteNames entry are text offsets resolved through GetStringUTF16; every other field,
 * the Prologue and Epilogue values among them, comes back as stored.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One MissionBattleParam record (88 bytes), fields in file order; a string field holds the offset of its text.
	public struct MISSIONBATTLEPARAM
	{
		public int missionName;
		public int relativeStage;
		public int waveNum;
		public int APValue;
		public int host_bonus_type;
		public int isCanUseRetry;
		public int challenge1;
		public int challenge2;
		public int Prologue;
		public int Epilogue;
		public int PrologueLoad;
		public int EpilogueLoad;
		/// <summary>
		/// posX and posY are floats in the middle of an int run, so they must be read with
		/// ReadSingle at exactly this point.
		/// </summary>
		public float posX;
		public float posY;
		public int missionStageBGType;
		public int battleLightSettingType;
		public int captureAtlasLabel;
		public int[] captureSpriteNames;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			missionName = r.ReadInt32();
			relativeStage = r.ReadInt32();
			waveNum = r.ReadInt32();
			APValue = r.ReadInt32();
			host_bonus_type = r.ReadInt32();
			isCanUseRetry = r.ReadInt32();
			challenge1 = r.ReadInt32();
			challenge2 = r.ReadInt32();
			Prologue = r.ReadInt32();
			Epilogue = r.ReadInt32();
			PrologueLoad = r.ReadInt32();
			EpilogueLoad = r.ReadInt32();
			posX = r.ReadSingle();
			posY = r.ReadSingle();
			missionStageBGType = r.ReadInt32();
			battleLightSettingType = r.ReadInt32();
			captureAtlasLabel = r.ReadInt32();
			// The five offsets start at byte 68 of the record: 17 values × 4 bytes.
			captureSpriteNames = new int[5];
			for (int k = 0; k < 5; k++) captureSpriteNames[k] = r.ReadInt32();
		}
	}

	public class MissionBattleParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// 88 is 22 four-byte values: 17 scalars and 5 sprite offsets.
			int r = _attach_header(data, "MissionBattleParam_accessor", 88);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				// Each record is boxed as it goes into the ArrayList, and every getter unboxes it
				// with a cast to MISSIONBATTLEPARAM, so the stored type must match that cast.
				MISSIONBATTLEPARAM rec = new MISSIONBATTLEPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_missionName(int recordno) { return GetStringUTF16(((MISSIONBATTLEPARAM)_table[recordno]).missionName); }
		public int get_relativeStage(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).relativeStage; }
		public int get_waveNum(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).waveNum; }
		public int get_APValue(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).APValue; }
		public int get_host_bonus_type(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).host_bonus_type; }
		/// <summary>
		/// isCanUseRetry is an int flag, returned as is.
		/// </summary>
		public int get_isCanUseRetry(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).isCanUseRetry; }
		public int get_challenge1(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).challenge1; }
		public int get_challenge2(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).challenge2; }
		/// <summary>
		/// Prologue and Epilogue share their names with the struct fields and return the raw ints,
		/// unlike missionName, which is resolved to text.
		/// </summary>
		public int Prologue(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).Prologue; }
		public int Epilogue(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).Epilogue; }
		public int get_PrologueLoad(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).PrologueLoad; }
		public int get_EpilogueLoad(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).EpilogueLoad; }
		public float get_posX(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).posX; }
		public float get_posY(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).posY; }
		public int get_missionStageBGType(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).missionStageBGType; }
		public int get_battleLightSettingType(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).battleLightSettingType; }
		public int get_captureAtlasLabel(int recordno) { return ((MISSIONBATTLEPARAM)_table[recordno]).captureAtlasLabel; }
		/// <summary>
		/// index picks one of the five offsets, 0 to 4; the chosen offset is resolved to text on
		/// every call.
		/// </summary>
		public string get_captureSpriteNames(int recordno, int index) { return GetStringUTF16(((MISSIONBATTLEPARAM)_table[recordno]).captureSpriteNames[index]); }
	}
}
