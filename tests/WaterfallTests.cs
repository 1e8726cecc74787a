using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using S2ObjectDefinitions.HPZ;
using SonicRetro.SonLVL;
using Xunit;

// Init reads its files relative to the working folder, which the tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class WaterfallTests
	{
		// Four 8x8 tiles: tile t is colour t + 1 but for its transparent pixel 1,0.
		static readonly uint[] Rows = Enumerable.Range(0, 32).Select(r => 0x11111111u * (uint)(r / 8 + 1) & (r % 8 == 0 ? 0xF0FFFFFFu : 0xFFFFFFFFu)).ToArray();

		/// <summary>Nemesis-codes the rows: nybble 0 through the table's code 0, the others inline (111111, run - 1, nybble).</summary>
		static byte[] Nemesis(bool xor)
		{
			List<uint> nybbles = new List<uint>();
			for (int r = 0; r < Rows.Length; r++)
				for (int shift = 28; shift >= 0; shift -= 4)
					nybbles.Add(((xor && r > 0 ? Rows[r] ^ Rows[r - 1] : Rows[r]) >> shift) & 0xF);
			string bits = "";
			for (int i = 0; i < nybbles.Count;)
			{
				int run = 1;
				while (nybbles[i] != 0 && run < 8 && i + run < nybbles.Count && nybbles[i + run] == nybbles[i])
					run++;
				bits += nybbles[i] == 0 ? "0" : "111111" + Convert.ToString(run - 1, 2).PadLeft(3, '0') + Convert.ToString(nybbles[i], 2).PadLeft(4, '0');
				i += run;
			}
			bits = bits.PadRight((bits.Length + 7) / 8 * 8, '0');
			List<byte> file = new List<byte> { (byte)(xor ? 0x80 : 0), (byte)(Rows.Length / 8), 0x80, 0x01, 0x00, 0xFF };
			for (int i = 0; i < bits.Length; i += 8)
				file.Add(Convert.ToByte(bits.Substring(i, 8), 2));
			return file.ToArray();
		}

		// Frame 1: tile 2 on palette line 2, X-flipped, at 0,0; frame 16 (the splash): tile 3 on line 1 at 0,0;
		// every other frame: tiles 0-3 as one 2x2 piece at -16,-16.
		static byte[] Mappings()
		{
			List<byte> file = new List<byte>();
			for (int frame = 0; frame < 28; frame++)
				file.AddRange(new byte[] { 0, (byte)(frame == 1 ? 66 : frame == 16 ? 76 : 56) });
			file.AddRange(new byte[] { 0, 1, 0xF0, 0x05, 0x00, 0x00, 0, 0, 0xFF, 0xF0 });
			file.AddRange(new byte[] { 0, 1, 0x00, 0x00, 0x48, 0x02, 0, 0, 0x00, 0x00 });
			file.AddRange(new byte[] { 0, 1, 0x00, 0x00, 0x20, 0x03, 0, 0, 0x00, 0x00 });
			return file.ToArray();
		}

		static Waterfall Load(byte[] art)
		{
			string folder = Path.Combine(Path.GetTempPath(), "waterfall-" + Guid.NewGuid());
			Directory.CreateDirectory(Path.Combine(folder, "src"));
			Directory.CreateDirectory(Path.Combine(folder, "art", "nemesis"));
			Directory.CreateDirectory(Path.Combine(folder, "mappings", "sprite"));
			File.WriteAllBytes(Path.Combine(folder, "art", "nemesis", "hpzwtrfall.bin"), art);
			File.WriteAllBytes(Path.Combine(folder, "mappings", "sprite", "obj13.bin"), Mappings());
			string old = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Path.Combine(folder, "src");
			Waterfall waterfall = new Waterfall();
			waterfall.Init(new Dictionary<string, string>());
			Environment.CurrentDirectory = old;
			Directory.Delete(folder, true);
			return waterfall;
		}

		static byte[] Pixels(BitmapBits image, params int[] xy)
		{
			return Enumerable.Range(0, xy.Length / 2).Select(i => image.Bits[xy[i * 2 + 1] * image.Width + xy[i * 2]]).ToArray();
		}

		[Fact]
		public void InitRendersFrameZeroOnPaletteLineThree()
		{
			BitmapBits image = Load(Nemesis(false)).Image();
			Assert.Equal(new Size(16, 16), new Size(image.Width, image.Height));
			// line 3: 48 + colour; the tiles go down the first column, then the next
			Assert.Equal(new byte[] { 49, 0, 49, 50, 51, 52 }, Pixels(image, 0, 0, 1, 0, 2, 0, 0, 8, 8, 0, 8, 8));
		}

		[Fact]
		public void InitDecodesXorModeArt()
		{
			Assert.Equal(Load(Nemesis(false)).Image().Bits, Load(Nemesis(true)).Image().Bits);
		}

		[Fact]
		public void ObjectListEntry()
		{
			Waterfall waterfall = Load(Nemesis(false));
			Assert.Equal("Waterfall", waterfall.Name());
			Assert.Equal(new byte[] { 0 }, waterfall.Subtypes());
			Assert.Equal("00", waterfall.SubtypeName(0));
			Assert.Equal("", waterfall.SubtypeName(1));
			Assert.Same(waterfall.Image(), waterfall.Image(0));
			Assert.False(waterfall.Debug);
			Assert.False(waterfall.RememberState());
		}

		[Fact]
		public void GetSpriteDrawsTheSubtypesFrameWithTheSplashOverIt()
		{
			Waterfall waterfall = Load(Nemesis(false));
			Sprite sprite = waterfall.GetSprite(new S2ObjectEntry { X = 100, Y = 50, SubType = 0 });
			Assert.Equal(new Rectangle(84, 34, 24, 24), new Rectangle(sprite.Offset, new Size(sprite.Image.Width, sprite.Image.Height)));
			Assert.Equal(new byte[] { 49, 52, 4, 0 }, Pixels(sprite.Image, 0, 0, 15, 15, 16, 16, 17, 16));
			sprite = waterfall.GetSprite(new S2ObjectEntry { X = 100, Y = 50, SubType = 1 });
			Assert.Equal(new Rectangle(100, 50, 8, 8), new Rectangle(sprite.Offset, new Size(sprite.Image.Width, sprite.Image.Height)));
			// the splash (line 0) over frame 1 (line 1, flipped), which shows through the splash's transparent pixel
			Assert.Equal(new byte[] { 4, 19, 4 }, Pixels(sprite.Image, 0, 0, 1, 0, 6, 0));
		}

		[Fact]
		public void GetSpriteFlipsAsTheEntrySaysAndDrawsOtherSubtypesAsUnknown()
		{
			Waterfall waterfall = Load(Nemesis(false));
			Sprite sprite = waterfall.GetSprite(new S2ObjectEntry { X = 100, Y = 50, SubType = 0, XFlip = true });
			Assert.Equal(new Point(84, 34), sprite.Offset);
			Assert.Equal(new byte[] { 51, 0, 49, 4, 0 }, Pixels(sprite.Image, 0, 0, 14, 0, 15, 0, 17, 16, 22, 16));
			Sprite unknown = ObjectHelper.UnknownObject;
			sprite = waterfall.GetSprite(new S2ObjectEntry { X = 100, Y = 50, SubType = 0x0C });
			Assert.Equal(new Point(100 + unknown.X, 50 + unknown.Y), sprite.Offset);
			Assert.Equal(unknown.Image.Bits, sprite.Image.Bits);
		}

		[Fact]
		public void BoundsIsTheDrawingOnScreen()
		{
			Waterfall waterfall = Load(Nemesis(false));
			Assert.Equal(new Rectangle(64, 24, 24, 24), waterfall.Bounds(new S2ObjectEntry { X = 100, Y = 50, SubType = 0 }, new Point(20, 10)));
			Sprite unknown = ObjectHelper.UnknownObject;
			Assert.Equal(new Rectangle(80 + unknown.X, 40 + unknown.Y, unknown.Image.Width, unknown.Image.Height), waterfall.Bounds(new S2ObjectEntry { X = 100, Y = 50, SubType = 0x0C }, new Point(20, 10)));
		}
	}
}
