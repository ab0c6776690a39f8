using System.Text;

namespace zalvano
{
	/// <summary>
	/// RPC string codec: a uint byte count followed by that many UTF-8 bytes, no terminator.
	/// Both calls return the bytes they moved, count included.
	/// </summary>
	public class cRPC_ID
	{
		public static uint GetStringFromStream(out string str, EndianStream stream, out uint strlen)
		{
			stream.get(out strlen);
			byte[] b = new byte[strlen];
			stream.getBytes(b, (int)strlen);
			str = Encoding.UTF8.GetString(b);
			return 4 + strlen;
		}

		/// <summary>
		/// strlen must be the UTF-8 byte count of str; it is what the reader is told to take.
		/// </summary>
		public static uint SetStringToStream(string str, EndianStream stream, uint strlen)
		{
			byte[] b = Encoding.UTF8.GetBytes(str ?? string.Empty);
			stream.put(strlen);
			stream.write(b, (int)strlen);
			return 4 + strlen;
		}
	}
}
