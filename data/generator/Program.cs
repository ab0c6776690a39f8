// Master-data generator: turns each readable table data/tables/<Name>.json into data/table/<Name>.bytes,
// the file that g_db loads through DBaccessor (AccessorBase.DecodeCompressedTable, then attach).
//
// <Name>.json: { "accessor": "...", "recordSize": N, "fields": ["name:type" | "name:type[count]", ...],
//                "rows": [ { "name": value, ... }, ... ] }
// type is int, uint, float (4 bytes each) or str (4-byte offset of a UTF-16 text, 0 = none). Fields are
// written in order and the record is zero-padded to recordSize. A missing value is 0 / no text, a short
// array is zero-padded. A row with "#": n is placed at record n; records skipped over are all zero.
//
// Table file: table_header (13 uints), text area (table name and group name in ANSI, then the UTF-16
// texts, each null-terminated), records; then packed as 4-byte little-endian length + one LZ4 block.
// Usage: dotnet run --project data/generator [-- <data folder>]   (default: the data folder above this one)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using K4os.Compression.LZ4;

static class Program
{
	const int HeaderSize = 13 * 4;

	static int Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "../../../..");
		string src = Path.Combine(data, "tables"), dst = Path.Combine(data, "table");
		Directory.CreateDirectory(dst);
		foreach (string file in Directory.GetFiles(src, "*.json"))
		{
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] table = BuildTable(name, JsonDocument.Parse(File.ReadAllText(file)).RootElement);
			File.WriteAllBytes(Path.Combine(dst, name + ".bytes"), Pack(table));
			Console.WriteLine(name + ": " + table.Length + " bytes");
		}
		return 0;
	}

	static byte[] BuildTable(string name, JsonElement t)
	{
		int recordSize = t.GetProperty("recordSize").GetInt32();
		var fields = new List<(string name, string type, int count)>();
		foreach (JsonElement f in t.GetProperty("fields").EnumerateArray())
		{
			string[] p = f.GetString().Split(':');
			int b = p[1].IndexOf('[');
			fields.Add(b < 0 ? (p[0], p[1], 1) : (p[0], p[1].Substring(0, b), int.Parse(p[1].Substring(b + 1).TrimEnd(']'))));
		}
		if (Sum(fields) > recordSize) throw new Exception(name + ": fields exceed recordSize");

		var rows = new List<JsonElement?>();
		foreach (JsonElement r in t.GetProperty("rows").EnumerateArray())
		{
			int at = r.TryGetProperty("#", out JsonElement n) ? n.GetInt32() : rows.Count;
			if (at < rows.Count) throw new Exception(name + ": row " + at + " given twice");
			while (rows.Count < at) rows.Add(null);
			rows.Add(r);
		}

		// Text area: names first, then every text once; offsets are absolute in the file.
		var text = new MemoryStream();
		var offsets = new Dictionary<string, int>();
		text.Write(Encoding.ASCII.GetBytes(name + "\0master\0"));
		uint groupname = (uint)name.Length + 1;
		foreach (JsonElement? r in rows)
			foreach (var f in fields)
				if (f.type == "str" && r.HasValue && r.Value.TryGetProperty(f.name, out JsonElement v))
					foreach (JsonElement s in f.count > 1 ? (IEnumerable<JsonElement>)v.EnumerateArray() : new[] { v })
					{
						string str = s.GetString();
						if (str.Length == 0 || offsets.ContainsKey(str)) continue;
						if (text.Length % 2 != 0) text.WriteByte(0);
						offsets[str] = HeaderSize + (int)text.Length;
						text.Write(Encoding.Unicode.GetBytes(str + "\0"));
					}
		while (text.Length % 4 != 0) text.WriteByte(0);

		var o = new BinaryWriter(new MemoryStream());
		uint textSize = (uint)text.Length, dataStart = HeaderSize + textSize;
		foreach (uint h in new uint[] { (uint)rows.Count, (uint)recordSize, HeaderSize, textSize, dataStart,
			(uint)(rows.Count * recordSize), 0, 0, 0, 0, groupname, 0, 0 })
			o.Write(h);
		o.Write(text.ToArray());
		foreach (JsonElement? r in rows)
		{
			long start = o.BaseStream.Position;
			foreach (var f in fields)
			{
				JsonElement v = default;
				bool has = r.HasValue && r.Value.TryGetProperty(f.name, out v);
				for (int i = 0; i < f.count; i++)
				{
					JsonElement? e = !has ? null : f.count == 1 ? v : i < v.GetArrayLength() ? v[i] : null;
					switch (f.type)
					{
						case "int": o.Write(e.HasValue ? e.Value.GetInt32() : 0); break;
						case "uint": o.Write(e.HasValue ? e.Value.GetUInt32() : 0u); break;
						case "float": o.Write(e.HasValue ? e.Value.GetSingle() : 0f); break;
						case "str": o.Write(e.HasValue && e.Value.GetString().Length > 0 ? offsets[e.Value.GetString()] : 0); break;
						default: throw new Exception(name + ": unknown type " + f.type);
					}
				}
			}
			while (o.BaseStream.Position < start + recordSize) o.Write((byte)0);
		}
		return ((MemoryStream)o.BaseStream).ToArray();
	}

	static int Sum(List<(string name, string type, int count)> fields)
	{
		int n = 0;
		foreach (var f in fields) n += 4 * f.count;
		return n;
	}

	static byte[] Pack(byte[] table)
	{
		byte[] block = new byte[LZ4Codec.MaximumOutputSize(table.Length)];
		int n = LZ4Codec.Encode(table, 0, table.Length, block, 0, block.Length);
		byte[] packed = new byte[4 + n];
		BitConverter.GetBytes(table.Length).CopyTo(packed, 0);
		Array.Copy(block, 0, packed, 4, n);
		return packed;
	}
}
