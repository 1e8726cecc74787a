/*
 * Describes how one kind of level object is drawn: a waterfall whose subtype picks one column
 * frame, which is always paired with a fixed splash frame. Init has to run first. It decodes the
 * same Nemesis-compressed art and the same mapping file into one Sprite per frame and stores each
 * in a field. GetSprite and Bounds then read those fields by subtype. GetSprite stacks the column
 * frame and the splash into one sprite at the object's position, and Bounds joins their rectangles
 * after subtracting the camera. Subtypes 0 to 11 have a column frame; any other value falls back
 * to the shared unknown-object sprite.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.ObjectModel;
using System.IO;
using SonicRetro.SonLVL;
using Compression = SonicRetro.SonLVL.Compression;

namespace S2ObjectDefinitions.HPZ
{
	/// <summary>
	/// Only subtype 0 is listed and named, yet GetSprite and Bounds draw subtypes 0 to 11. The
	/// values 1 to 11 get an empty name from SubtypeName and the subtype 0 picture from both Image
	/// overloads.
	/// </summary>
	public class Waterfall : ObjectDefinition
	{
		/// <summary>
		/// Fallback picture taken from ObjectHelper.UnknownObject in Init; GetSprite and Bounds use
		/// it for subtypes 12 and above.
		/// </summary>
		Sprite unkimg;
		/// <summary>
		/// img1 to img16 hold mapping frames 0 to 15 in order, so imgN is frame N-1. GetSprite and
		/// Bounds read img1 to img12, one per subtype 0 to 11.
		/// </summary>
		Sprite img1;
		Sprite img2;
		Sprite img3;
		Sprite img4;
		Sprite img5;
		Sprite img6;
		Sprite img7;
		Sprite img8;
		Sprite img9;
		Sprite img10;
		Sprite img11;
		Sprite img12;
		Sprite img13;
		Sprite img14;
		Sprite img15;
		Sprite img16;
		/// <summary>
		/// img1b to img8b hold mapping frames 20 to 27 and are loaded the same way as the first
		/// series.
		/// </summary>
		Sprite img1b;
		Sprite img2b;
		Sprite img3b;
		Sprite img4b;
		Sprite img5b;
		Sprite img6b;
		Sprite img7b;
		Sprite img8b;
		/// <summary>
		/// Mapping frame 16, added as the second layer in every GetSprite case and unioned into
		/// every Bounds case.
		/// </summary>
		Sprite splash;
		public override bool Debug { get { return false; } }

		public override void Init(Dictionary<string, string> data)
		{
			// Starts null and is replaced with a new indexer before each frame, so each MapToBmp
			// call gets art built from a single freshly decoded file.
			MultiFileIndexer<byte> arts = null;
			// Assigned before any file is read. If a later File.ReadAllBytes call throws, for
			// example because the mapping file is missing, this fallback is already set when the
			// exception leaves Init.
			unkimg = ObjectHelper.UnknownObject;
		#region Sprites
			// Every frame below follows the same three steps. First the art is decompressed
			// through OpenArtFile with Nemesis and added as the indexer's only file, with -1 as
			// the second argument. Then the flattened bytes go to MapToBmp together with the raw
			// mapping bytes, the frame index and the trailing 3.
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Frame 0 becomes img1, the picture for subtype 0 in GetSprite and Bounds and the
			// result of both Image overloads. File.ReadAllBytes resolves this relative path
			// against the process's current directory.
			img1 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 0, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Frame 1 becomes img2, drawn for subtype 1.
			img2 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 1, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Frame 2 becomes img3, drawn for subtype 2.
			img3 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 2, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Frame 3 becomes img4, drawn for subtype 3.
			img4 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 3, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img5 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 4, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img6 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 5, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Frames 6 to 11 fill img7 to img12 in the same way, one per subtype 6 to 11.
			img7 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 6, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img8 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 7, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img9 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 8, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img10 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 9, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img11 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 10, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img12 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 11, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Frames 12 to 15 fill img13 to img16 with the same art, mapping file and trailing
			// argument.
			img13 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 12, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img14 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 13, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img15 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 14, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img16 = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 15, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// The second series starts at mapping frame 20 for img1b and runs up to frame 27 for
			// img8b. Frames 16 to 19 are not part of either series.
			img1b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 20, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img2b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 21, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img3b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 22, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img4b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 23, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img5b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 24, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img6b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 25, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img7b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 26, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			img8b = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 27, 3);
			arts = new MultiFileIndexer<byte>();
			arts.AddFile(new List<byte>(ObjectHelper.OpenArtFile(@"../art/nemesis/hpzwtrfall.bin", Compression.CompressionType.Nemesis)), -1);
			// Loaded last, from frame 16. It must be set before GetSprite or Bounds run, because
			// every numbered case in both reads its Image, X, Y or Offset.
			splash = ObjectHelper.MapToBmp(arts.ToArray(), File.ReadAllBytes(@"../mappings/sprite/obj13.bin"), 16, 3);
			#endregion
		}
		#region Subtypes
		public override string Name() { return "Waterfall"; }

		/// <summary>
		/// The returned list holds the single value 0, wrapped read-only around a new array on each
		/// call.
		/// </summary>
		public override ReadOnlyCollection<byte> Subtypes()
		{
			byte[] subs = { 0 };
			return new ReadOnlyCollection<byte>(subs);
		}

		/// <summary>
		/// Maps 0 to "00" and every other byte, including 1 to 11, to the empty string.
		/// </summary>
		public override string SubtypeName(byte subtype)
		{
			switch (subtype)
			{
				case 0: return "00";
				default: return "";
			}
		}
		#endregion
		#region Images
		/// <summary>
		/// The default preview is subtype 0's column frame alone, without the splash layer that
		/// GetSprite adds.
		/// </summary>
		public override BitmapBits Image() { return img1.Image; }
		/// <summary>
		/// Every subtype yields img1's picture. Case 0 returns it directly, and all other values
		/// fall through to Image(), which returns the same picture.
		/// </summary>
		public override BitmapBits Image(byte subtype)
		{
			switch (subtype)
			{
				case 0: return img1.Image;
			}
			return Image();
		}
		/// <summary>
		/// Builds the picture for one placed object. For subtypes 0 to 11 it takes the matching
		/// column frame and the splash, flips both by the object's flags, combines them into one
		/// sprite and moves it to the object's position. The cast to S2ObjectEntry throws
		/// InvalidCastException for any other entry type.
		/// </summary>
		public override Sprite GetSprite(ObjectEntry obj)
		{
			S2ObjectEntry obje = (S2ObjectEntry)obj;
			BitmapBits newbits;
			// ox and oy are extra per-layer offsets. Every case resets them to zero, so negating
			// them under a flip still gives zero, and each layer keeps its own mapping position.
			int ox, oy;
			switch (obje.SubType)
			{
				// Subtype 0 uses frame 0 (img1) with the splash.
				case 0:

#region "00"
					{
						// The layers are added frame first and splash second, and they reach the
						// combining Sprite constructor in that order.
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img1.Image);
						// The first Flip passes false for both axes. The second mirrors by the
						// object's XFlip and YFlip, so a flipped object shows a mirrored picture.
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						// With ox and oy at zero, the layer sits at img1's own X and Y. The
						// picture is mirrored, but its position is not moved to match.
						sprs.Add(new Sprite(newbits, new Point(img1.X + ox, img1.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						// The splash takes the same two flips as the column frame, so both layers
						// mirror together.
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						// The combined sprite's position comes from its layers. Adding the
						// object's X and Y moves it into level space; for example, an object at X
						// 256 whose combined sprite starts at X -8 gets offset X 248.
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 1 uses frame 1 (img2) with the same splash. The steps are identical to
				// case 0.
				case 1:

#region "01"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img2.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img2.X + ox, img2.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 2 uses frame 2 (img3) with the splash.
				case 2:

#region "02"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img3.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img3.X + ox, img3.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 3 uses frame 3 (img4) with the splash.
				case 3:

#region "03"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img4.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img4.X + ox, img4.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 4 uses frame 4 (img5) with the splash.
				case 4:

#region "04"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img5.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img5.X + ox, img5.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 5 uses frame 5 (img6) with the splash.
				case 5:

#region "05"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img6.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img6.X + ox, img6.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 6 uses frame 6 (img7) with the splash.
				case 6:

#region "06"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img7.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img7.X + ox, img7.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 7 uses frame 7 (img8) with the splash.
				case 7:

#region "07"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img8.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img8.X + ox, img8.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 8 uses frame 8 (img9) with the splash.
				case 8:

#region "08"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img9.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img9.X + ox, img9.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 9 uses frame 9 (img10) with the splash.
				case 9:

#region "09"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img10.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img10.X + ox, img10.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 10 uses frame 10 (img11) with the splash.
				case 10:

#region "10"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img11.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img11.X + ox, img11.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion

				// Subtype 11 uses frame 11 (img12), the last column frame that any case reads.
				case 11:

#region "11"
					{
						List<Sprite> sprs = new List<Sprite>();
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(img12.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(img12.X + ox, img12.Y + oy)));
						ox = 0;
						if (obje.XFlip) ox = -ox;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						newbits = new BitmapBits(splash.Image);
						newbits.Flip(false, false);
						newbits.Flip(obje.XFlip, obje.YFlip);
						sprs.Add(new Sprite(newbits, new Point(splash.X + ox, splash.Y + oy)));
						Sprite finalspr = new Sprite(sprs.ToArray());
						finalspr.Offset = new Point(obje.X + finalspr.X, obje.Y + finalspr.Y);
						return finalspr;
					}

#endregion
			}
			// Reached for subtype 12 and above. The unknown sprite is flipped by the object's
			// flags and drawn alone, with no splash layer.
			newbits = new BitmapBits(unkimg.Image);
			newbits.Flip(obje.XFlip, obje.YFlip);
			// The new sprite first takes unkimg's offset, and the next line adds the object's X
			// and Y to that position.
			Sprite spr = new Sprite(newbits, unkimg.Offset);
			spr.Offset = new Point(obje.X + spr.X, obje.Y + spr.Y);
			return spr;
		}

		/// <summary>
		/// Returns the object's box in view coordinates. It is the union of the column frame's
		/// rectangle and the splash's rectangle, each shifted by the object's position minus the
		/// camera. Unlike GetSprite, it uses the frames' unflipped offsets, and its case numbers
		/// and fallback match GetSprite's.
		/// </summary>
		public override Rectangle Bounds(ObjectEntry obj, Point camera)
		{
			S2ObjectEntry obje = (S2ObjectEntry)obj;
			Rectangle rect;
			int ox, oy;
			switch (obje.SubType)
			{
				case 0:

#region "00"
					{
						// Rectangle.Empty is replaced by the frame rectangle below before it is
						// ever read, so the union never includes the empty value.
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						// Subtracting the camera turns level coordinates into view coordinates. An
						// object at X 300 with frame offset X 0 and camera X 200 gives ox = -200,
						// so the box starts at X 100.
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						// The width and height come from the frame picture, and the position from
						// the object plus the frame's Offset plus ox and oy.
						rect = new Rectangle(obje.X + (img1.Offset.X + ox), obje.Y + (img1.Offset.Y + oy), img1.Image.Width, img1.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						// Union returns the smallest box that holds both rectangles. A frame at
						// (10, 0, 16, 32) and a splash at (4, 28, 24, 8) give (4, 0, 24, 36).
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 1 joins img2's box with the splash box.
				case 1:

#region "01"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img2.Offset.X + ox), obje.Y + (img2.Offset.Y + oy), img2.Image.Width, img2.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 2 joins img3's box with the splash box.
				case 2:

#region "02"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img3.Offset.X + ox), obje.Y + (img3.Offset.Y + oy), img3.Image.Width, img3.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 3 joins img4's box with the splash box.
				case 3:

#region "03"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img4.Offset.X + ox), obje.Y + (img4.Offset.Y + oy), img4.Image.Width, img4.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 4 joins img5's box with the splash box.
				case 4:

#region "04"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img5.Offset.X + ox), obje.Y + (img5.Offset.Y + oy), img5.Image.Width, img5.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 5 joins img6's box with the splash box.
				case 5:

#region "05"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img6.Offset.X + ox), obje.Y + (img6.Offset.Y + oy), img6.Image.Width, img6.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 6 joins img7's box with the splash box.
				case 6:

#region "06"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img7.Offset.X + ox), obje.Y + (img7.Offset.Y + oy), img7.Image.Width, img7.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 7 joins img8's box with the splash box.
				case 7:

#region "07"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img8.Offset.X + ox), obje.Y + (img8.Offset.Y + oy), img8.Image.Width, img8.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 8 joins img9's box with the splash box.
				case 8:

#region "08"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img9.Offset.X + ox), obje.Y + (img9.Offset.Y + oy), img9.Image.Width, img9.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 9 joins img10's box with the splash box.
				case 9:

#region "09"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img10.Offset.X + ox), obje.Y + (img10.Offset.Y + oy), img10.Image.Width, img10.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 10 joins img11's box with the splash box.
				case 10:

#region "10"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img11.Offset.X + ox), obje.Y + (img11.Offset.Y + oy), img11.Image.Width, img11.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion

				// Subtype 11 joins img12's box with the splash box, matching the last column case
				// in GetSprite.
				case 11:

#region "11"
					{
						rect = Rectangle.Empty;
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = new Rectangle(obje.X + (img12.Offset.X + ox), obje.Y + (img12.Offset.Y + oy), img12.Image.Width, img12.Image.Height);
						ox = 0;
						if (obje.XFlip) ox = -ox;
						ox -= camera.X;
						oy = 0;
						if (obje.YFlip) oy = -oy;
						oy -= camera.Y;
						rect = Rectangle.Union(rect, new Rectangle(obje.X + (splash.Offset.X + ox), obje.Y + (splash.Offset.Y + oy), splash.Image.Width, splash.Image.Height));
						return rect;
					}

#endregion
			}
			// Subtypes 12 and above get only the unknown sprite's box. It is shifted by the
			// object's position and the camera in the same way, with no splash union.
			return new Rectangle(obje.X + unkimg.Offset.X - camera.X, obje.Y + unkimg.Offset.Y - camera.Y, unkimg.Image.Width, unkimg.Image.Height);
		}
		#endregion
		/// <summary>
		/// Fixed at false for every object of this kind, whatever its subtype.
		/// </summary>
		public override bool RememberState() { return false; }
	}
}
