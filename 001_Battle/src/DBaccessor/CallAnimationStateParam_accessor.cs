/*
 * Loads 12-byte CallAnimationStateParam records, each a state-name text offset, a cross-fade flag
 * and a transition duration, and returns them by record number, turning the name into text through
 * GetStringUTF16.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One CallAnimationStateParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct CALLANIMATIONSTATEPARAM
	{
		public int call_state_name;
		public int use_CrossFade;
		public float transitionDuration;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			call_state_name = r.ReadInt32();
			use_CrossFade = r.ReadInt32();
			transitionDuration = r.ReadSingle();
		}
	}

	public class CallAnimationStateParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "CallAnimationStateParam_accessor", 12);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			// GetTableDataOffset gives where record 0 begins; each later record starts
			// GetTableSize() bytes after the one before.
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				CALLANIMATIONSTATEPARAM rec = new CALLANIMATIONSTATEPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public string get_call_state_name(int recordno) { return GetStringUTF16(((CALLANIMATIONSTATEPARAM)_table[recordno]).call_state_name); }
		/// <summary>
		/// use_CrossFade comes back as the raw int, not a bool.
		/// </summary>
		public int get_use_CrossFade(int recordno) { return ((CALLANIMATIONSTATEPARAM)_table[recordno]).use_CrossFade; }
		public float get_transitionDuration(int recordno) { return ((CALLANIMATIONSTATEPARAM)_table[recordno]).transitionDuration; }
	}
}
