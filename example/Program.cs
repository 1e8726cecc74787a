// Does the editors' part: finds an object definition by its type name, loads it, prints its
// object list entry and draws one placed object to a PNG.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using SonLVL = SonicRetro.SonLVL;
using RSDK = SonicRetro.SonLVL.API;

namespace Example
{
	static class Program
	{
		static int Main(string[] args)
		{
			// Needs at least four arguments. The lazy Select stops at the first assembly that
			// defines the type, so "Enemies" is loaded only when "HPZ" lacks it.
			Type type = args.Length < 4 ? null : new[] { "HPZ", "Enemies" }.Select(name => Assembly.Load(name).GetType(args[0])).FirstOrDefault(t => t != null);
			if (type == null)
			{
				Console.Error.WriteLine("usage: Example <type name> <working folder> <out.png> (<subtype, hex> <x> <y> [xflip] [yflip] | <stage folder>)");
				return 1;
			}
			// Resolved before the working folder changes, so a relative output path stays relative
			// to the folder the program started in.
			string output = Path.GetFullPath(args[2]);
			Environment.CurrentDirectory = args[1];
			object definition = Activator.CreateInstance(type);
			// SonLVL definitions are driven by the subtype, x, y and flip arguments. Any other
			// type is cast to the RSDK API and uses args[3] as its stage folder.
			if (definition is SonLVL.ObjectDefinition sonlvl)
			{
				sonlvl.Init(new Dictionary<string, string>());
				Console.WriteLine("Name: " + sonlvl.Name());
				foreach (byte subtype in sonlvl.Subtypes())
					Console.WriteLine("Subtype {0:X2}: {1}", subtype, sonlvl.SubtypeName(subtype));
				Console.WriteLine("Debug: " + sonlvl.Debug);
				Console.WriteLine("RememberState: " + sonlvl.RememberState());
				// The subtype is read as hex, so "1A" gives 26.
				SonLVL.S2ObjectEntry entry = new SonLVL.S2ObjectEntry
				{
					SubType = byte.Parse(args[3], NumberStyles.HexNumber),
					X = int.Parse(args[4]),
					Y = int.Parse(args[5]),
					XFlip = args.Contains("xflip"),
					YFlip = args.Contains("yflip")
				};
				SonLVL.Sprite sprite = sonlvl.GetSprite(entry);
				// The sprite's offset is only printed. The PNG holds the image alone.
				Save(sprite.Image, sprite.X, sprite.Y, output);
				Console.WriteLine("Bounds: " + sonlvl.Bounds(entry, Point.Empty));
			}
			else
			{
				RSDK.ObjectDefinition rsdk = (RSDK.ObjectDefinition)definition;
				// Stored in a static before Init runs, so it is in place for that call and the
				// later ones.
				RSDK.LevelData.StageInfo.folder = args[3];
				rsdk.Init(new RSDK.ObjectData());
				Console.WriteLine("DefaultSubtype: " + rsdk.DefaultSubtype);
				foreach (byte subtype in rsdk.Subtypes)
					Console.WriteLine("Subtype {0}: {1}", subtype, rsdk.SubtypeName(subtype));
				RSDK.Sprite sprite = rsdk.GetSprite(new RSDK.ObjectEntry());
				Save(sprite.Image, sprite.X, sprite.Y, output);
			}
			return 0;
		}

		/// <summary>Writes the image as an 8-bit indexed PNG: index 0 is transparent, the others are distinct colours.</summary>
		static void Save(SonLVL.BitmapBits image, int x, int y, string file)
		{
			using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format8bppIndexed))
			{
				ColorPalette palette = bitmap.Palette;
				palette.Entries[0] = Color.Transparent;
				for (int i = 1; i < 256; i++)
					palette.Entries[i] = Color.FromArgb((i & 15) * 17, (i >> 4) * 17, 255 - i);
				bitmap.Palette = palette;
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
				for (int row = 0; row < image.Height; row++)
					Marshal.Copy(image.Bits, row * image.Width, data.Scan0 + row * data.Stride, image.Width);
				bitmap.UnlockBits(data);
				bitmap.Save(file, ImageFormat.Png);
			}
			Console.WriteLine("Sprite: offset {0},{1}, size {2}x{3}, written to {4}", x, y, image.Width, image.Height, file);
		}
	}
}
