/*
 * Reads one 92-byte EffectFile record field by field from a stream placed at its start: 23
 * four-byte values, of which texName takes seven and matName five.
 */
using System.IO;

namespace DBaccessor
{
	// One EffectFile record (92 bytes), fields in file order; a string field holds the offset of its text.
	public struct EFFECTFILE
	{
		public int groupId;
		public int fileName;
		public int[] texName;
		public int[] matName;
		public int clearStopFlag;
		public float offset;
		public int soundId;
		public float soundPlayTime;
		public float randDelayTime;
		public float damageMotionDelayTime;
		public int loopFlag;
		public int stopSE;
		public int cache;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			// The caller must seek the stream to the record first; reading moves it 92 bytes on,
			// and the reader is not disposed, which keeps the stream open.
			BinaryReader r = new BinaryReader(fs);
			groupId = r.ReadInt32();
			fileName = r.ReadInt32();
			texName = new int[7];
			for (int k = 0; k < 7; k++) texName[k] = r.ReadInt32();
			matName = new int[5];
			for (int k = 0; k < 5; k++) matName[k] = r.ReadInt32();
			clearStopFlag = r.ReadInt32();
			offset = r.ReadSingle();
			soundId = r.ReadInt32();
			soundPlayTime = r.ReadSingle();
			randDelayTime = r.ReadSingle();
			damageMotionDelayTime = r.ReadSingle();
			loopFlag = r.ReadInt32();
			stopSE = r.ReadInt32();
			cache = r.ReadInt32();
		}
	}
}
