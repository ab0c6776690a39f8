// Stand-in for the LZ4s (lz4net) wrapper the game calls: LZ4 block decoding through K4os.Compression.LZ4.
using System;

namespace LZ4s
{
	public static class LZ4Codec
	{
		public static byte[] Decode32(byte[] input, int inputOffset, int inputLength, int outputLength)
		{
			byte[] output = new byte[outputLength];
			int n = K4os.Compression.LZ4.LZ4Codec.Decode(input, inputOffset, inputLength, output, 0, outputLength);
			if (n != outputLength) throw new ArgumentException("LZ4 block is corrupted");
			return output;
		}
	}
}
