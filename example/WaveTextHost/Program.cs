// The start: does Paint.NET's part for the WaveText plug-in (menu, plug-in info, dialog, render to a PNG),
// with the plug-in's real classes over the stand-in in stubs/PaintDotNet.
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using WaveTextEffect;

namespace WaveTextHost
{
    /// <summary>
    /// Returns 2 without an output path, 1 when an AmountN argument names no property, has a value
    /// not in a number's format, or has one outside the property's range, and 0 once the PNG is
    /// written.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: WaveTextHost OUTPUT.png [INPUT-IMAGE] [color=#RRGGBB] [AmountN=VALUE ...]");
                return 2;
            }

            WaveTextEffectPlugin effect = new WaveTextEffectPlugin();
            Console.WriteLine("Effects > " + effect.SubMenuName + " > " + effect.Name + " (" + effect.Flags + ", icon " + effect.Image.Width + "x" + effect.Image.Height + ")");

            // The info object is an instance of the type that the effect's PluginSupportInfo
            // attribute names, built with its parameterless constructor.
            PluginSupportInfoAttribute attribute = (PluginSupportInfoAttribute)Attribute.GetCustomAttribute(effect.GetType(), typeof(PluginSupportInfoAttribute));
            IPluginSupportInfo info = (IPluginSupportInfo)Activator.CreateInstance(attribute.PluginSupportInfoProvider);
            Console.WriteLine(info.DisplayName + " " + info.Version + " by " + info.Author + ", " + info.Copyright + ", " + info.WebsiteUri);

            // The input image is the first argument after the output path that has no '='; without
            // one, the source is a white 400x300 canvas.
            string input = args.Skip(1).FirstOrDefault(a => !a.Contains("="));
            Bitmap image = input == null ? null : new Bitmap(input);
            Surface source = image == null ? new Surface(400, 300) : new Surface(image.Width, image.Height);
            // Drawing goes onto the surface's own bitmap, so the white fill or the copied image is
            // what the effect later reads as its source.
            using (Graphics g = Graphics.FromImage(source.CreateAliasedBitmap()))
            {
                if (image == null)
                {
                    g.Clear(Color.White);
                }
                else
                {
                    g.DrawImage(image, source.Bounds);
                }
            }
            Color color = Color.Black;
            string colorArg = args.FirstOrDefault(a => a.StartsWith("color="));
            if (colorArg != null)
            {
                // Substring(6) skips "color=", so color=#FF8000 gives orange; this runs before the
                // try below, so a value FromHtml can't read is not turned into exit code 1.
                color = ColorTranslator.FromHtml(colorArg.Substring(6));
            }
            // SourceSurface must be set before CreateConfigUI, whose centre control shows it as an
            // underlay.
            effect.EnvironmentParameters.SourceSurface = source;
            effect.EnvironmentParameters.PrimaryColor = new ColorBgra { B = color.B, G = color.G, R = color.R, A = color.A };

            PropertyCollection props = effect.CreatePropertyCollection();
            ControlInfo dialog = effect.CreateConfigUI(props);
            foreach (Property property in props)
            {
                Console.WriteLine(property.Name + " \"" + Label(dialog.FindControlForPropertyName(property.Name)) + "\" = " + property.Value);
            }
            PropertyControlInfo fontControl = dialog.FindControlForPropertyName(WaveTextEffectPlugin.PropertyNames.Amount2);
            PropertyControlInfo centerControl = dialog.FindControlForPropertyName(WaveTextEffectPlugin.PropertyNames.Amount8);
            // Image == compares references, so this prints True only if the underlay is this very
            // bitmap.
            Console.WriteLine(fontControl.ValueDisplayNames.Count + " font names; centre underlay is the source image: " + (((ImageResource)centerControl.ControlValues[ControlInfoPropertyNames.StaticImageUnderlay]).Image == source.CreateAliasedBitmap()));

            try
            {
                // Arguments apply in order, so a repeated name keeps its last value; a value
                // outside the property's range or choices makes the setter throw
                // ArgumentOutOfRangeException, which the catch below takes as an
                // ArgumentException.
                foreach (string arg in args.Skip(1).Where(a => a.StartsWith("Amount")))
                {
                    // Splits at the first '=', so Amount1=a=b sets Amount1 to "a=b".
                    string name = arg.Substring(0, arg.IndexOf('='));
                    string text = arg.Substring(name.Length + 1);
                    if (!props.Contains(name))
                    {
                        throw new ArgumentException(name + " is no property of " + effect.Name);
                    }
                    Property property = props[name];
                    property.Value = Parse(property, text, dialog.FindControlForPropertyName(name));
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.WriteLine(e.Message);
                return 1;
            }

            Surface destination = new Surface(source.Bounds.Width, source.Bounds.Height);
            effect.SetRenderInfo(new PropertyBasedEffectConfigToken(props), new RenderArgs(destination), new RenderArgs(source));
            // SetRenderInfo above must come first; Intersect trims the last 64-row band, so 300
            // rows give bands at 0, 64, 128, 192 and 256, with the last 44 rows high.
            for (int top = 0; top < source.Bounds.Height; top += 64)
            {
                Rectangle band = Rectangle.Intersect(source.Bounds, new Rectangle(0, top, source.Bounds.Width, 64));
                effect.Render(new Rectangle[] { band }, 0, 1);
            }
            destination.CreateAliasedBitmap().Save(args[0], ImageFormat.Png);
            Console.WriteLine("wrote " + args[0]);
            return 0;
        }

        /// <summary>
        /// Falls back to the description when the display name is empty and a description was set.
        /// </summary>
        private static string Label(PropertyControlInfo control)
        {
            object label = control.ControlValues[ControlInfoPropertyNames.DisplayName];
            object description;
            if ((string)label == "" && control.ControlValues.TryGetValue(ControlInfoPropertyNames.Description, out description))
            {
                return (string)description;
            }
            return (string)label;
        }

        /// <summary>
        /// Chooses the conversion by the property's runtime type; numbers use the invariant
        /// culture, and a vector is "x,y", so -0.5,0 gives the pair (-0.5, 0).
        /// </summary>
        private static object Parse(Property property, string text, PropertyControlInfo control)
        {
            if (property is Int32Property)
            {
                return int.Parse(text, CultureInfo.InvariantCulture);
            }
            if (property is DoubleProperty)
            {
                return double.Parse(text, CultureInfo.InvariantCulture);
            }
            if (property is BooleanProperty)
            {
                return bool.Parse(text);
            }
            if (property is DoubleVectorProperty)
            {
                string[] parts = text.Split(',');
                return Pair.Create(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            if (property is StaticListChoiceProperty)
            {
                // Picks the choice whose display name equals the text, such as a font family's
                // name; with no match Key is null and the text itself is returned, which the
                // setter rejects unless the text is itself a choice.
                object choice = control.ValueDisplayNames.FirstOrDefault(d => d.Value == text).Key;
                return choice ?? text;
            }
            return text;
        }
    }
}
