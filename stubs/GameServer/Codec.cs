// Stand-in web API's wire format: field values and reply bodies as WWWClient encrypts/decrypts them (messiplugin + Base64 + URL escaping, LZ4 block for replies).
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using K4os.Compression.LZ4;

namespace GameServer
{
	public static class Codec
	{
		[DllImport("messiplugin")] static extern void DecDataNative(byte[] in_data, byte[] out_data, int size);
		[DllImport("messiplugin")] static extern void EncDataNative(byte[] out_data, byte[] in_data, int in_len, uint hash);

		static readonly Random random = new Random();

		public static byte[] Encrypt(byte[] data)
		{
			byte[] enc = new byte[data.Length + 4];
			EncDataNative(enc, data, data.Length, (uint)random.Next());
			return enc;
		}

		public static byte[] Decrypt(byte[] data)
		{
			byte[] dec = new byte[data.Length - 4];
			DecDataNative(data, dec, data.Length);
			return dec;
		}

		// A form field as WWWClient.AddData sends it (EncryptValue); empty values are sent as they are.
		public static string EncodeField(string value)
		{
			return value.Length == 0 ? value : Uri.EscapeDataString(Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(value))));
		}

		// The inverse of EncodeField for a value already form-decoded once. WWWForm may have escaped the
		// escaped Base64 again; Base64 has no '%', so a '%' left means one more unescape.
		public static string DecodeField(string value)
		{
			if (value.Length == 0) return value;
			if (value.Contains('%')) value = Uri.UnescapeDataString(value);
			return Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String(value.Replace(' ', '+'))));
		}

		// name=value&... (x-www-form-urlencoded); every value except application_version is decrypted.
		public static Dictionary<string, string> ParseForm(string body)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
				fields[name] = name == "application_version" ? value : DecodeField(value);
			}
			return fields;
		}

		// Reply body: escaped Base64 of Encrypt([4-byte little-endian length] + LZ4 block of the UTF-8 JSON),
		// what WWWClient.DecryptResponseData(text, lossless: true) undoes.
		public static string EncodeReply(string json)
		{
			byte[] raw = Encoding.UTF8.GetBytes(json);
			byte[] packed = new byte[4 + LZ4Codec.MaximumOutputSize(raw.Length)];
			int n = LZ4Codec.Encode(raw, 0, raw.Length, packed, 4, packed.Length - 4);
			BitConverter.TryWriteBytes(packed.AsSpan(0, 4), raw.Length);
			return Uri.EscapeDataString(Convert.ToBase64String(Encrypt(packed.AsSpan(0, 4 + n).ToArray())));
		}

		public static string DecodeReply(string body)
		{
			byte[] dec = Decrypt(Convert.FromBase64String(Uri.UnescapeDataString(body)));
			byte[] raw = new byte[BitConverter.ToInt32(dec, 0)];
			LZ4Codec.Decode(dec, 4, dec.Length - 4, raw, 0, raw.Length);
			return Encoding.UTF8.GetString(raw);
		}
	}
}
