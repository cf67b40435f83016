/*
 * Checks the WaveText plug-in's support info, menu entry, dialog and rendering. Render builds the
 * effect the way a host does, with a red primary colour and the given property name/value pairs,
 * and draws onto a fresh 400x300 surface. Drawn then bounds the pixels that differ from a
 * reference surface, usually the gradient from Source. The shape theories use PartHeights to
 * measure how tall the text is drawn in its first, middle and last parts, and Shape names the
 * trend of those three heights.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Drawing.Text;
using WaveTextEffect;
using Xunit;
using Names = WaveTextEffect.WaveTextEffectPlugin.PropertyNames;

namespace WaveText.Tests
{
    public class WaveTextEffectPluginTests
    {
        /// <summary>
        /// Every render uses this as its primary colour; each pixel from Source has blue 128, so no
        /// source pixel can equal it.
        /// </summary>
        private static readonly ColorBgra Red = new ColorBgra { B = 0, G = 0, R = 255, A = 255 };

        [Fact]
        public void PluginInfoComesThroughTheAttribute()
        {
            PluginSupportInfoAttribute attribute = (PluginSupportInfoAttribute)Attribute.GetCustomAttribute(typeof(WaveTextEffectPlugin), typeof(PluginSupportInfoAttribute));
            IPluginSupportInfo info = (IPluginSupportInfo)Activator.CreateInstance(attribute.PluginSupportInfoProvider);
            Assert.Equal("Hanaki Soro", info.Author);
            Assert.Equal("WaveText", info.DisplayName);
            Assert.Equal(new Version(1, 0, 0, 0), info.Version);
            Assert.Contains("Hanaki Soro", info.Copyright);
        }

        [Fact]
        public void MenuEntryHasNameSubMenuFlagsAndIcon()
        {
            WaveTextEffectPlugin effect = new WaveTextEffectPlugin();
            Assert.Equal("WaveText v1.0", effect.Name);
            Assert.Equal("Text Formations", effect.SubMenuName);
            Assert.Equal(EffectFlags.Configurable, effect.Flags);
            Assert.Equal(new Size(16, 16), effect.Image.Size);
        }

        [Fact]
        public void DialogLabelsFontNamesAndCentreUnderlay()
        {
            WaveTextEffectPlugin effect = new WaveTextEffectPlugin();
            effect.EnvironmentParameters.SourceSurface = Source();
            PropertyCollection props = effect.CreatePropertyCollection();
            ControlInfo dialog = effect.CreateConfigUI(props);
            Assert.Equal(17, props.Count);
            Assert.Equal("Text", Value(dialog, Names.Amount1, ControlInfoPropertyNames.DisplayName));
            Assert.Equal("Font", Value(dialog, Names.Amount2, ControlInfoPropertyNames.DisplayName));
            Assert.Equal("Font Size", Value(dialog, Names.Amount3, ControlInfoPropertyNames.DisplayName));
            // Amount4 has an empty display name and keeps its label in Description, the case in
            // which the host's Label falls back.
            Assert.Equal("", Value(dialog, Names.Amount4, ControlInfoPropertyNames.DisplayName));
            Assert.Equal("bold", Value(dialog, Names.Amount4, ControlInfoPropertyNames.Description));
            Assert.Equal("Reverse", Value(dialog, Names.Amount17, ControlInfoPropertyNames.Description));
            PropertyControlInfo font = dialog.FindControlForPropertyName(Names.Amount2);
            // Each installed family is a key of the font control, shown under its own name; the
            // host's Parse relies on this to turn a family name back into the choice.
            foreach (FontFamily family in new InstalledFontCollection().Families)
            {
                Assert.Equal(family.Name, font.ValueDisplayNames[family]);
            }
            ImageResource underlay = (ImageResource)Value(dialog, Names.Amount8, ControlInfoPropertyNames.StaticImageUnderlay);
            // Same, not Equal: the underlay must hold the source surface's own bitmap, not a copy.
            Assert.Same(effect.EnvironmentParameters.SourceSurface.CreateAliasedBitmap(), underlay.Image);
        }

        [Fact]
        public void RenderDrawsTextInPrimaryColourAroundCentreOverCopyOfSource()
        {
            Surface source = Source();
            // Centre (-0.5, 0) is expected to put the text's left edge near x = 100 and its
            // vertical middle near y = 150, half of the 300-row height.
            Surface dst = Render(source, null, Names.Amount1, "Wave", Names.Amount8, Pair.Create(-0.5, 0.0));
            Rectangle drawn = Drawn(dst, source, 0, 400);
            Assert.InRange(drawn.Left, 95, 115);
            Assert.InRange(drawn.Top + drawn.Height / 2, 145, 155);
            // Outside the drawn box each pixel must match the source, and at least one pixel must
            // be exactly the primary colour.
            bool primary = false;
            for (int y = 0; y < 300; y++)
            {
                for (int x = 0; x < 400; x++)
                {
                    primary |= dst[x, y].Equals(Red);
                    if (!drawn.Contains(x, y))
                    {
                        Assert.Equal(source[x, y], dst[x, y]);
                    }
                }
            }
            Assert.True(primary);
        }

        [Fact]
        public void EmptyTextGivesSourceBack()
        {
            Surface source = Source();
            Surface dst = Render(source, null, Names.Amount1, "");
            // No pixel differs from the source, so Drawn stays Rectangle.Empty.
            Assert.Equal(Rectangle.Empty, Drawn(dst, source, 0, 400));
        }

        [Fact]
        public void BandsRenderLikeOneRectangle()
        {
            Surface source = Source();
            // Five bands of 64 rows; the last is Math.Min(64, 300 - 256) = 44 high, so together
            // they cover the 300 rows exactly.
            Rectangle[] bands = new Rectangle[5];
            for (int i = 0; i < bands.Length; i++)
            {
                bands[i] = new Rectangle(0, i * 64, 400, Math.Min(64, 300 - i * 64));
            }
            Surface whole = Render(source, null, Names.Amount1, "Wave");
            Assert.Equal(Rectangle.Empty, Drawn(Render(source, bands, Names.Amount1, "Wave"), whole, 0, 400));
        }

        [Fact]
        public void ChangeXYTurnsTheLineDown()
        {
            Surface source = Source();
            // Amount12 is 0 in both renders; setting Amount9 should turn a box over three times
            // wider than high into one over three times higher than wide.
            Rectangle across = Drawn(Render(source, null, Names.Amount1, "Wave", Names.Amount12, 0), source, 0, 400);
            Rectangle down = Drawn(Render(source, null, Names.Amount1, "Wave", Names.Amount12, 0, Names.Amount9, true), source, 0, 400);
            Assert.True(across.Width > 3 * across.Height);
            Assert.True(down.Height > 3 * down.Width);
        }

        [Theory]
        [InlineData(false, false, false, "flat")]
        [InlineData(true, false, false, "grows")]
        [InlineData(true, false, true, "falls")]
        [InlineData(true, true, false, "peaks")]
        [InlineData(true, true, true, "dips")]
        public void SoundWaveSymmetryAndReverseShapeTheWaveHeight(bool soundWave, bool symmetry, bool reverse, string shape)
        {
            // Amount6, the ratio of the next theory, is 0 here, so only Amount15 to Amount17
            // change the heights.
            int[] heights = PartHeights(Names.Amount6, 0, Names.Amount15, soundWave, Names.Amount16, symmetry, Names.Amount17, reverse);
            Assert.Equal(shape, Shape(heights[0], heights[1], heights[2]));
        }

        [Theory]
        [InlineData(0, false, "flat")]
        [InlineData(8, false, "falls")]
        [InlineData(8, true, "grows")]
        public void ReductionRatioShrinksLettersAlongTheText(int ratio, bool reverseRatio, string shape)
        {
            // All letters use font size 8; ratio 0 keeps them equal, ratio 8 makes them shrink
            // along the text, and Amount7 turns that round.
            int[] heights = PartHeights(Names.Amount12, 0, Names.Amount3, 8, Names.Amount6, ratio, Names.Amount7, reverseRatio);
            Assert.Equal(shape, Shape(heights[0], heights[1], heights[2]));
        }

        // Sixteen letters 20 pixels apart from x = 40, a quarter period each: heights drawn in the text's first, middle and last parts.
        private static int[] PartHeights(params object[] choices)
        {
            Surface source = Source();
            // The ten fixed entries go first and the caller's pairs after them, so a caller's
            // value for the same name overrides a fixed one.
            object[] all = new object[choices.Length + 10];
            new object[] { Names.Amount1, "HHHHHHHHHHHHHHHH", Names.Amount10, 1, Names.Amount8, Pair.Create(-0.8, 0.0), Names.Amount11, 80, Names.Amount13, 20 }.CopyTo(all, 0);
            choices.CopyTo(all, 10);
            Surface dst = Render(source, null, all);
            // Three x ranges, [40,140), [170,250) and [280,380), each measured over all 300 rows;
            // the last letter starts at 40 + 15 × 20 = 340.
            return new int[] { Drawn(dst, source, 40, 140).Height, Drawn(dst, source, 170, 250).Height, Drawn(dst, source, 280, 380).Height };
        }

        private static string Shape(int first, int middle, int last)
        {
            // Checks in order: all equal gives flat, and a middle above or below both ends gives
            // peaks or dips; otherwise the ends decide, so (10, 12, 14) grows and (14, 12, 10)
            // falls.
            if (first == middle && middle == last)
            {
                return "flat";
            }
            if (middle > first && middle > last)
            {
                return "peaks";
            }
            if (middle < first && middle < last)
            {
                return "dips";
            }
            return first < last ? "grows" : "falls";
        }

        private static object Value(ControlInfo dialog, Names name, ControlInfoPropertyNames controlName)
        {
            return dialog.FindControlForPropertyName(name).ControlValues[controlName];
        }

        private static Surface Source()
        {
            // Red and green follow x and y through a byte cast, so x wraps from 256 on, e.g. x =
            // 300 gives red 44; every pixel is opaque.
            Surface source = new Surface(400, 300);
            for (int y = 0; y < 300; y++)
            {
                for (int x = 0; x < 400; x++)
                {
                    source[x, y] = new ColorBgra { B = 128, G = (byte)y, R = (byte)x, A = 255 };
                }
            }
            return source;
        }

        private static Surface Render(Surface source, Rectangle[] rois, params object[] choices)
        {
            // choices alternate name and value, and each value goes through the property's Value
            // setter, so an out-of-range value throws; without rois the whole source bounds render
            // as one rectangle.
            WaveTextEffectPlugin effect = new WaveTextEffectPlugin();
            effect.EnvironmentParameters.SourceSurface = source;
            effect.EnvironmentParameters.PrimaryColor = Red;
            PropertyCollection props = effect.CreatePropertyCollection();
            effect.CreateConfigUI(props);
            for (int i = 0; i < choices.Length; i += 2)
            {
                props[choices[i].ToString()].Value = choices[i + 1];
            }
            Surface dst = new Surface(400, 300);
            effect.SetRenderInfo(new PropertyBasedEffectConfigToken(props), new RenderArgs(dst), new RenderArgs(source));
            rois = rois ?? new Rectangle[] { source.Bounds };
            effect.Render(rois, 0, rois.Length);
            return dst;
        }

        // The bounds of the pixels where dst differs from src, with x in [left, right).
        private static Rectangle Drawn(Surface dst, Surface src, int left, int right)
        {
            // Grows the box one pixel at a time with Union and stays Rectangle.Empty when no pixel
            // in the range differs; rows always run from 0 to 299, so both surfaces must be at
            // least 300 high and right must not exceed their width.
            Rectangle drawn = Rectangle.Empty;
            for (int y = 0; y < 300; y++)
            {
                for (int x = left; x < right; x++)
                {
                    if (!dst[x, y].Equals(src[x, y]))
                    {
                        drawn = drawn.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(drawn, new Rectangle(x, y, 1, 1));
                    }
                }
            }
            return drawn;
        }
    }
}
