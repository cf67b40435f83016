/*
 * Draws a string as a row of characters laid out along a sine wave on a Paint.NET image, as a
 * configurable effect plugin. OnCreatePropertyCollection declares seventeen settings,
 * OnCreateConfigUI gives them readable labels and puts the source image under the center picker,
 * and OnSetRenderInfo copies the chosen values into the Amount fields. OnRender then passes each
 * region of interest to Render, which copies the source pixels and draws every character of the
 * repeated text. For each character, Render picks a horizontal step, a wave height and a font size
 * from those fields. The fields are the only state shared between the setup methods and the
 * rendering methods.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace WaveTextEffect
{
    public class PluginSupportInfo : IPluginSupportInfo
    {
        public string Author { get { return "Hanaki Soro"; } }
        public string Copyright { get { return ((AssemblyCopyrightAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright; } }
        public string DisplayName { get { return ((AssemblyProductAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product; } }
        /// <summary>
        /// Version is the assembly's own version number.
        /// </summary>
        public Version Version { get { return GetType().Assembly.GetName().Version; } }
        public Uri WebsiteUri { get { return new Uri("http://textformations.example/"); } }
    }

    /// <summary>
    /// The attribute links the support-info class to the effect and sets the name the host shows
    /// for the plugin.
    /// </summary>
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "WaveText")]
    public class WaveTextEffectPlugin : PropertyBasedEffect
    {
        /// <summary>
        /// Name passed to the base constructor as the effect's name.
        /// </summary>
        public static string StaticName
        {
            get
            {
                return "WaveText v1.0";
            }
        }
        /// <summary>
        /// Loads the icon from an image resource embedded beside this type, found through the
        /// type's namespace and the file name; each read creates a new Bitmap.
        /// </summary>
        public static Image StaticIcon
        {
            get
            {
                return new Bitmap(typeof(WaveTextEffectPlugin), "Wave Text.png");
            }
        }
        /// <summary>
        /// Keys that tie each property in the collection, each dialog control and each token lookup
        /// to the Amount field of the same name.
        /// </summary>
        public enum PropertyNames
        {
            Amount1,
            Amount2,
            Amount3,
            Amount4,
            Amount5,
            Amount6,
            Amount7,
            Amount8,
            Amount9,
            Amount10,
            Amount11,
            Amount12,
            Amount13,
            Amount14,
            Amount15,
            Amount16,
            Amount17
        }
        /// <summary>
        /// These initial values are overwritten from the token in OnSetRenderInfo; several of them
        /// differ from the property defaults declared below.
        /// </summary>
        private string Amount1 = "AAAAAA";
        private FontFamily Amount2 = new FontFamily("Arial");
        private int Amount3 = 16;
        private bool Amount4 = false;
        private bool Amount5 = false;
        private int Amount6 = 6;
        private bool Amount7 = false;
        /// <summary>
        /// Wave center, from -1 to 1 on each axis; Render maps it onto the canvas.
        /// </summary>
        private Pair<double, double> Amount8 = Pair.Create(-1.0, 0.0);
        private bool Amount9 = false;
        /// <summary>
        /// Number of times the text is repeated.
        /// </summary>
        private int Amount10 = 5;
        /// <summary>
        /// Amount11 sets the wave period and Amount12 the wave height; Render halves both of them.
        /// </summary>
        private int Amount11 = 200;
        private int Amount12 = 200;
        /// <summary>
        /// Horizontal step added for each character; negative values lay the characters out to the
        /// left of the center.
        /// </summary>
        private int Amount13 = 10;
        /// <summary>
        /// Phase added to the sine argument.
        /// </summary>
        private double Amount14 = 0.0;
        private bool Amount15 = false;
        private bool Amount16 = false;
        private bool Amount17 = false;
        /// <summary>
        /// Registers the effect under the submenu name, with a configuration dialog.
        /// </summary>
        public WaveTextEffectPlugin()
            : base(StaticName, StaticIcon, "Text Formations", EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// Declares the settings with their defaults and ranges, so Render gets a font size from 2
        /// to 288 and a repeat count of at least 1.
        /// </summary>
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();
            // Text of at most 64 characters, empty by default; Render draws no text when it is
            // empty.
            props.Add(new StringProperty(PropertyNames.Amount1, "", 64));
            // Font choices are the installed families, and the first of them is the default.
            FontFamily[] ff = new InstalledFontCollection().Families;
            props.Add(new StaticListChoiceProperty(PropertyNames.Amount2, ff, 0, false));
            props.Add(new Int32Property(PropertyNames.Amount3, 16, 2, 288));
            props.Add(new BooleanProperty(PropertyNames.Amount4, false));
            props.Add(new BooleanProperty(PropertyNames.Amount5, false));
            props.Add(new Int32Property(PropertyNames.Amount6, 6, 0, 288));
            props.Add(new BooleanProperty(PropertyNames.Amount7, false));
            // The center defaults to (0,0), which Render maps to the middle of the canvas.
            props.Add(new DoubleVectorProperty(PropertyNames.Amount8, Pair.Create(0.0, 0.0), Pair.Create(-1.0, -1.0), Pair.Create(1.0, 1.0)));
            props.Add(new BooleanProperty(PropertyNames.Amount9, false));
            props.Add(new Int32Property(PropertyNames.Amount10, 5, 1, 100));
            props.Add(new Int32Property(PropertyNames.Amount11, 200, 0, 1000));
            props.Add(new Int32Property(PropertyNames.Amount12, 200, 0, 1000));
            // The character step can be negative, down to -100.
            props.Add(new Int32Property(PropertyNames.Amount13, 10, -100, 100));
            // Start angle from -90 to 90, added to the sine argument unchanged.
            props.Add(new DoubleProperty(PropertyNames.Amount14, 0, -90, 90));
            props.Add(new BooleanProperty(PropertyNames.Amount15, false));
            props.Add(new BooleanProperty(PropertyNames.Amount16, false));
            props.Add(new BooleanProperty(PropertyNames.Amount17, false));
            return new PropertyCollection(props);
        }
        /// <summary>
        /// Builds the default dialog, then replaces the raw property names with readable labels.
        /// </summary>
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Text");
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Font");
            // The font list holds FontFamily objects, so the loop below gives each one its family
            // name as the text shown in the drop-down.
            PropertyControlInfo DDControl = configUI.FindControlForPropertyName(PropertyNames.Amount2);
            FontFamily[] ff = new InstalledFontCollection().Families;
            foreach (FontFamily value in ff)
            {
                DDControl.SetValueDisplayName(value, value.Name);
            }
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Font Size");
            // Checkbox settings get an empty label and show their text as the description beside
            // the box.
            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.Description, "bold");
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.Description, "Italic");
            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Reduction ratio of the font size");
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.Description, "Reverse reduction ratio");
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, "Center");
            // Slider and spin steps for the center, on its -1 to 1 scale.
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
            // The source image is drawn under the center picker, so the user can place the wave
            // center on the picture.
            Surface surface = this.EnvironmentParameters.SourceSurface;
            Bitmap src_bitmap = surface.CreateAliasedBitmap();
            ImageResource ir = ImageResource.FromImage(src_bitmap);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.StaticImageUnderlay, ir);
            configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.Description, "Change x/y");
            configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.DisplayName, "Repeat");
            configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.DisplayName, "x Pitch");
            configUI.SetPropertyControlValue(PropertyNames.Amount12, ControlInfoPropertyNames.DisplayName, "y Pitch");
            configUI.SetPropertyControlValue(PropertyNames.Amount13, ControlInfoPropertyNames.DisplayName, "Pitch of character");
            configUI.SetPropertyControlValue(PropertyNames.Amount14, ControlInfoPropertyNames.DisplayName, "Angle of start");
            // Slider and spin steps for the start angle.
            configUI.SetPropertyControlValue(PropertyNames.Amount14, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount14, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount14, ControlInfoPropertyNames.UpDownIncrement, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Amount15, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount15, ControlInfoPropertyNames.Description, "Sound wave");
            configUI.SetPropertyControlValue(PropertyNames.Amount16, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount16, ControlInfoPropertyNames.Description, "Symmetry");
            configUI.SetPropertyControlValue(PropertyNames.Amount17, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount17, ControlInfoPropertyNames.Description, "Reverse");
            return configUI;
        }
        /// <summary>
        /// Copies every token value into its field before rendering; Render reads only these
        /// fields.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            Amount1 = (string)newToken.GetProperty(PropertyNames.Amount1).Value;
            FontFamily ff = (FontFamily)newToken.GetProperty(PropertyNames.Amount2).Value;
            // Stores a new FontFamily built from the chosen family's name instead of the token's
            // own object.
            Amount2 = new FontFamily(ff.Name);
            Amount3 = (int)newToken.GetProperty(PropertyNames.Amount3).Value;
            Amount4 = (bool)newToken.GetProperty(PropertyNames.Amount4).Value;
            Amount5 = (bool)newToken.GetProperty(PropertyNames.Amount5).Value;
            Amount6 = (int)newToken.GetProperty(PropertyNames.Amount6).Value;
            Amount7 = (bool)newToken.GetProperty(PropertyNames.Amount7).Value;
            Amount8 = (Pair<double, double>)newToken.GetProperty(PropertyNames.Amount8).Value;
            Amount9 = (bool)newToken.GetProperty(PropertyNames.Amount9).Value;
            Amount10 = (int)newToken.GetProperty(PropertyNames.Amount10).Value;
            Amount11 = (int)newToken.GetProperty(PropertyNames.Amount11).Value;
            Amount12 = (int)newToken.GetProperty(PropertyNames.Amount12).Value;
            Amount13 = (int)newToken.GetProperty(PropertyNames.Amount13).Value;
            Amount14 = (double)newToken.GetProperty(PropertyNames.Amount14).Value;
            Amount15 = (bool)newToken.GetProperty(PropertyNames.Amount15).Value;
            Amount16 = (bool)newToken.GetProperty(PropertyNames.Amount16).Value;
            Amount17 = (bool)newToken.GetProperty(PropertyNames.Amount17).Value;
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        /// <summary>
        /// Renders the entries of rois from startIndex for length entries, one rectangle per Render
        /// call.
        /// </summary>
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            if (length == 0) return;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }

        /// <summary>
        /// Draws into one rectangle: it restores the source pixels, then lays out the full text and
        /// clips the drawing to this rectangle, so each call repeats the whole layout and keeps
        /// only its own part.
        /// </summary>
        private void Render(Surface dst, Surface src, Rectangle rect)
        {
            // Bounds start at the origin, so Right and Bottom give the canvas width and height.
            int width = dst.Bounds.Right;
            int height = dst.Bounds.Bottom;
            // Maps the center from -1..1 to 0..1 and then to pixels; e.g. First 0.5 on an 800-wide
            // canvas gives 0.75 * 800 = 600.
            double Amount8_1 = (Amount8.First + 1) / 2;
            double Amount8_2 = (Amount8.Second + 1) / 2;
            int doPointX = (int)Math.Round(Amount8_1 * width);
            int doPointY = (int)Math.Round(Amount8_2 * height);
            // Text is drawn in the primary color, alpha included.
            ColorBgra pc = this.EnvironmentParameters.PrimaryColor;
            SolidBrush br = new SolidBrush(Color.FromArgb(pc.A, pc.R, pc.G, pc.B));
            Graphics g = new RenderArgs(dst).Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // The clip keeps this call's drawing inside its own rectangle.
            g.Clip = new Region(rect);
            // All later coordinates are offsets from the wave center.
            g.TranslateTransform(doPointX, doPointY);
            int count = Amount1.Length; //文字数
            // One entry for each character of the repeated text.
            string[] Str = new string[Amount10 * Amount1.Length];
            int doFontSize = 0; //文字の大きさ
            int rate_widths = 0;//変換比率用
            // Half the x pitch; one sine period spans 2 * rate_width units of theta.
            int rate_width = Amount11 / 2;
            // Half the y pitch is the largest wave amplitude.
            int rate_height = Amount12 / 2;
            double theta = 0.0;
            int length = 0;
            string repeatedText = "";
            // rebuff is clamped below Amount3 before use, so the divisor Amount3 - rebuff in the
            // font size formulas is at least 1.
            int rebuff = Amount6;
            string dontfont1 = " You can not use Font-";
            string dontfont2 = " . \n It does not support FontStyle-Regular.\n Changes Font-Arial";
            // If the family has no regular style, a message box reports it and the field is set to
            // Arial, so later Render calls skip the message until the token is applied again.
            if (!Amount2.IsStyleAvailable(FontStyle.Regular))
            {
                MessageBox.Show(dontfont1 + Amount2.Name + dontfont2, "Font Error");
                Amount2 = new FontFamily("Arial");
            }
            // Copies the source pixels first, so the text is drawn over the unchanged image.
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    dst[x, y] = src[x, y];
                }
            }
            // With empty text, only the copied pixels remain.
            if (Amount1 != "")
            {
                // Builds the text repeated Amount10 times; e.g. "AB" with 3 repeats gives
                // "ABABAB", so length is 6.
                for (int ab = 0; ab < Amount10; ab++)
                {
                    repeatedText += Amount1;
                }
                length = count * Amount10;
                for (int c = 0; c < length; c++)
                {
                    // Each entry is one UTF-16 code unit of the repeated text.
                    Str[c] = repeatedText.Substring(c, 1);
                }
                // For each character: advance theta, pick the amplitude and font size by the
                // Symmetry (Amount16) and Reverse (Amount17) flags, then draw it.
                for (int i = 0; i < length; i++)
                {
                    // theta grows before it is used, so the first character already sits one step
                    // from the center; e.g. a step of 10 gives 10, 20, 30 and so on.
                    theta += Amount13;
                    // With x pitch 200 (rate_width 100) and step 10, the first character gets PI *
                    // 10 / 100, about 0.314, and the 20th reaches 2 * PI, one full period.
                    double Radian = Math.PI * theta / rate_width;
                    // Symmetry without Reverse: with Sound wave on, the amplitude rises toward the
                    // middle of the text and falls after it.
                    if (this.Amount16 && this.Amount17 == false)
                    {
                        if (i < (length / 2))
                        {
                            // e.g. rate_height 100, length 10, i 3: 100 * 2 * 3 / 10 = 60.
                            rate_widths = rate_height * 2 * i / length;
                            // Without Sound wave, the amplitude stays at the full rate_height.
                            if (this.Amount15 == false)
                            {
                                rate_widths = rate_height;
                            }
                            // Keeps rebuff below Amount3 so the divisor stays positive; once
                            // clamped, it stays clamped for the later characters.
                            if (rebuff >= Amount3)
                            {
                                rebuff = Amount3 - 1;
                            }
                            // The size is smallest at the start and grows by 1 every (Amount3 -
                            // rebuff) characters toward the middle; with Reverse reduction it
                            // shrinks from the start instead. e.g. Amount3 16, rebuff 6, length
                            // 30, i 0: 16 - 15 / 10 = 15.
                            if (this.Amount7 == false)
                            {
                                doFontSize = Amount3 - ((length / 2 - i)) / (Amount3 - rebuff);
                            }
                            else
                            {
                                doFontSize = Amount3 - (i) / (Amount3 - rebuff);
                            }
                            // A reduction ratio of 0 turns off all size changes.
                            if (Amount6 == 0)
                            {
                                doFontSize = Amount3;
                            }
                            // Sizes are held between 1 and Amount3.
                            if (doFontSize <= 0)
                            {
                                doFontSize = 1;
                            }
                            if (doFontSize > Amount3)
                            {
                                doFontSize = Amount3;
                            }
                        }
                        // The second half mirrors the first, with the amplitude falling toward the
                        // end; e.g. i 7 of 10 gives 100 * 2 * 3 / 10 = 60.
                        if (i >= (length / 2))
                        {
                            rate_widths = rate_height * 2 * (length - i) / length;
                            if (this.Amount15 == false)
                            {
                                rate_widths = rate_height;
                            }
                            if (rebuff >= Amount3)
                            {
                                rebuff = Amount3 - 1;
                            }
                            if (this.Amount7 == false)
                            {
                                // Without Reverse reduction, the size shrinks after the middle;
                                // with it, the size grows toward the end.
                                doFontSize = Amount3 - (i - (length / 2)) / (Amount3 - rebuff);
                            }
                            else
                            {
                                doFontSize = Amount3 - (length - i) / (Amount3 - rebuff);
                            }
                            if (Amount6 == 0)
                            {
                                doFontSize = Amount3;
                            }
                            if (doFontSize <= 0)
                            {
                                doFontSize = 1;
                            }
                            if (doFontSize > Amount3)
                            {
                                doFontSize = Amount3;
                            }
                        }
                        // Holds the amplitude at zero or above.
                        if (rate_widths < 0)
                        {
                            rate_widths = 0;
                        }
                    }
                    // Symmetry with Reverse: the amplitude is largest at both ends and zero at the
                    // middle, while the font sizes follow the same formulas as the branch above.
                    if (this.Amount16 && this.Amount17)
                    {
                        if (i < (length / 2))
                        {
                            // e.g. length 10, i 1: 100 * 2 * 4 / 10 = 80.
                            rate_widths = rate_height * 2 * (length / 2 - i) / length;
                            if (this.Amount15 == false)
                            {
                                rate_widths = rate_height;
                            }
                            if (rebuff >= Amount3)
                            {
                                rebuff = Amount3 - 1;
                            }
                            if (this.Amount7 == false)
                            {
                                doFontSize = Amount3 - (length / 2 - i) / (Amount3 - rebuff);
                            }
                            else
                            {
                                doFontSize = Amount3 - (i) / (Amount3 - rebuff);
                            }
                            if (Amount6 == 0)
                            {
                                doFontSize = Amount3;
                            }
                            if (doFontSize <= 0)
                            {
                                doFontSize = 1;
                            }
                            if (doFontSize > Amount3)
                            {
                                doFontSize = Amount3;
                            }
                        }
                        if (i >= (length / 2))
                        {
                            // e.g. i 9: 100 * 2 * 4 / 10 = 80, while i 5 gives 0.
                            rate_widths = rate_height * 2 * (i - length / 2) / length;
                            if (this.Amount15 == false)
                            {
                                rate_widths = rate_height;
                            }
                            if (rebuff >= Amount3)
                            {
                                rebuff = Amount3 - 1;
                            }
                            if (this.Amount7 == false)
                            {
                                doFontSize = Amount3 - (i - length / 2) / (Amount3 - rebuff);
                            }
                            else
                            {
                                doFontSize = Amount3 - (length - i) / (Amount3 - rebuff);
                            }
                            if (Amount6 == 0)
                            {
                                doFontSize = Amount3;
                            }
                            if (doFontSize <= 0)
                            {
                                doFontSize = 1;
                            }
                            if (doFontSize > Amount3)
                            {
                                doFontSize = Amount3;
                            }
                        }
                    }
                    // Neither flag set: with Sound wave on, the amplitude grows from 0 along the
                    // text; e.g. i 5 of 10 gives 100 * 5 / 10 = 50.
                    if (this.Amount16 == false && this.Amount17 == false)
                    {
                        rate_widths = rate_height * i / length;
                        if (Amount15 == false)
                        {
                            rate_widths = rate_height;
                        }
                        if (rate_widths < 0)
                        {
                            rate_widths = 0;
                        }
                        if (rebuff >= Amount3)
                        {
                            rebuff = Amount3 - 1;
                        }
                        // The size shrinks by 1 every (Amount3 - rebuff) characters along the
                        // text, or with Reverse reduction it is smallest at the start; e.g.
                        // Amount3 16, rebuff 6, i 25: 16 - 25 / 10 = 14.
                        if (this.Amount7 == false)
                        {
                            doFontSize = Amount3 - (i) / (Amount3 - rebuff);
                        }
                        else
                        {
                            doFontSize = Amount3 - (length - i) / (Amount3 - rebuff);
                        }
                        if (Amount6 == 0)
                        {
                            doFontSize = Amount3;
                        }
                        if (doFontSize <= 0)
                        {
                            doFontSize = 1;
                        }
                        if (doFontSize > Amount3)
                        {
                            doFontSize = Amount3;
                        }
                    }
                    // Reverse only: the amplitude falls along the text, while the size, without
                    // Reverse reduction, starts small and grows toward the end.
                    if (this.Amount16 == false && this.Amount17)
                    {
                        rate_widths = rate_height * (length - i) / length;
                        if (Amount15 == false)
                        {
                            rate_widths = rate_height;
                        }
                        if (rate_widths < 0)
                        {
                            rate_widths = 0;
                        }
                        if (rebuff >= Amount3)
                        {
                            rebuff = Amount3 - 1;
                        }
                        if (this.Amount7 == false)
                        {
                            doFontSize = Amount3 - (length - i) / (Amount3 - rebuff);
                        }
                        else
                        {
                            doFontSize = Amount3 - (i) / (Amount3 - rebuff);
                        }
                        if (Amount6 == 0)
                        {
                            doFontSize = Amount3;
                        }
                        if (doFontSize <= 0)
                        {
                            doFontSize = 1;
                        }
                        if (doFontSize > Amount3)
                        {
                            doFontSize = Amount3;
                        }
                    }
                    // The horizontal offset from the center is theta truncated to whole pixels.
                    int position = (int)theta;
                    // The vertical offset is the amplitude times the sine of the phase plus the
                    // start angle, truncated toward zero.
                    int depth = (int)(rate_widths * Math.Sin(Radian + Amount14));
                    // Starts with a regular-style font; the region below replaces it with bold,
                    // italic or both.
                    Font font = new Font(Amount2, doFontSize);
                    #region fontstyle
                    if (Amount4 == false && Amount5)
                    {
                        font = new Font(Amount2, doFontSize, FontStyle.Italic);
                    }
                    if (Amount4 && Amount5 == false)
                    {
                        font = new Font(Amount2, doFontSize, FontStyle.Bold);
                    }
                    if (Amount4 && Amount5)
                    {
                        font = new Font(Amount2, doFontSize, FontStyle.Bold | FontStyle.Italic);
                    }
                    #endregion
                    // The measured size is used to center the character on its point.
                    Size size = TextRenderer.MeasureText(Str[i], font);
                    // Change x/y swaps the axes: the characters run down the y axis and the wave
                    // moves them sideways.
                    if (Amount9)
                    {
                        g.DrawString(Str[i], font, br, -size.Height / 2 - depth, position - size.Width / 2);
                    }
                    else
                    {
                        // Subtracting depth moves a positive sine upward, since y grows downward
                        // on the canvas.
                        g.DrawString(Str[i], font, br, position - size.Width / 2, -size.Height / 2 - depth);
                    }
                }
            }
        }
    }
}
