// Stand-in for Paint.NET's effect API: what a host keeps of an effect and the calls with which it drives one.
using System.Drawing;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    public enum EffectFlags
    {
        None,
        Configurable
    }

    public class EffectEnvironmentParameters
    {
        public ColorBgra PrimaryColor { get; set; }
        public Surface SourceSurface { get; set; }
    }

    public class PropertyBasedEffectConfigToken
    {
        private PropertyCollection properties;

        public PropertyBasedEffectConfigToken(PropertyCollection props)
        {
            properties = props;
        }

        public Property GetProperty(object propertyName)
        {
            return properties[propertyName.ToString()];
        }
    }

    public abstract class PropertyBasedEffect
    {
        protected PropertyBasedEffect(string name, Image image, string subMenuName, EffectFlags flags)
        {
            Name = name;
            Image = image;
            SubMenuName = subMenuName;
            Flags = flags;
            EnvironmentParameters = new EffectEnvironmentParameters();
        }

        public string Name { get; private set; }
        public Image Image { get; private set; }
        public string SubMenuName { get; private set; }
        public EffectFlags Flags { get; private set; }
        public EffectEnvironmentParameters EnvironmentParameters { get; private set; }
        protected RenderArgs DstArgs { get; private set; }
        protected RenderArgs SrcArgs { get; private set; }

        protected abstract PropertyCollection OnCreatePropertyCollection();

        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            return CreateDefaultConfigUI(props);
        }

        /// <summary>
        /// In this stub only this base method sets DstArgs and SrcArgs, so an override that skips
        /// base.OnSetRenderInfo leaves them null; Paint.NET sets them in SetRenderInfo before it
        /// calls OnSetRenderInfo.
        /// </summary>
        protected virtual void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            DstArgs = dstArgs;
            SrcArgs = srcArgs;
        }

        protected abstract void OnRender(Rectangle[] rois, int startIndex, int length);

        protected static ControlInfo CreateDefaultConfigUI(PropertyCollection props)
        {
            return new ControlInfo(props);
        }

        public PropertyCollection CreatePropertyCollection()
        {
            return OnCreatePropertyCollection();
        }

        public ControlInfo CreateConfigUI(PropertyCollection props)
        {
            return OnCreateConfigUI(props);
        }

        public void SetRenderInfo(PropertyBasedEffectConfigToken token, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            OnSetRenderInfo(token, dstArgs, srcArgs);
        }

        public void Render(Rectangle[] rois, int startIndex, int length)
        {
            OnRender(rois, startIndex, length);
        }
    }
}
