// Stands in for Rg.Plugins.Popup: the animations a popup plays when it is pushed and removed.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);

        void Disposing(View content, PopupPage page);

        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public abstract class BaseAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;

        public uint DurationOut { get; set; } = 200;

        public Easing EasingIn { get; set; } = Easing.Linear;

        public Easing EasingOut { get; set; } = Easing.Linear;

        public abstract void Preparing(View content, PopupPage page);

        public abstract void Disposing(View content, PopupPage page);

        public abstract Task Appearing(View content, PopupPage page);

        public abstract Task Disappearing(View content, PopupPage page);
    }

    public class FadeAnimation : BaseAnimation
    {
        public bool HasBackgroundAnimation { get; set; } = true;

        public override void Preparing(View content, PopupPage page)
        {
            if (HasBackgroundAnimation)
            {
                page.Opacity = 0;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            page.Opacity = 1;
        }

        public override Task Appearing(View content, PopupPage page)
        {
            return HasBackgroundAnimation ? page.FadeTo(1, DurationIn, EasingIn) : Task.CompletedTask;
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            return HasBackgroundAnimation ? page.FadeTo(0, DurationOut, EasingOut) : Task.CompletedTask;
        }
    }

    public class MoveAnimation : FadeAnimation
    {
        double translationX;
        double translationY;

        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Bottom;

        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Bottom;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                translationX = content.TranslationX;
                translationY = content.TranslationY;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content != null)
            {
                content.TranslationX = translationX;
                content.TranslationY = translationY;
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content == null)
            {
                return base.Appearing(content, page);
            }
            content.TranslationX = translationX + OffsetX(PositionIn, content, page);
            content.TranslationY = translationY + OffsetY(PositionIn, content, page);
            return Task.WhenAll(base.Appearing(content, page), content.TranslateTo(translationX, translationY, DurationIn, EasingIn));
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content == null)
            {
                return base.Disappearing(content, page);
            }
            translationX = content.TranslationX;
            translationY = content.TranslationY;
            return Task.WhenAll(base.Disappearing(content, page),
                content.TranslateTo(translationX + OffsetX(PositionOut, content, page), translationY + OffsetY(PositionOut, content, page), DurationOut, EasingOut));
        }

        static double OffsetX(MoveAnimationOptions position, View content, Page page)
        {
            double offset = (content.Width + page.Width) / 2;
            return position == MoveAnimationOptions.Left ? -offset : position == MoveAnimationOptions.Right ? offset : 0;
        }

        static double OffsetY(MoveAnimationOptions position, View content, Page page)
        {
            double offset = (content.Height + page.Height) / 2;
            return position == MoveAnimationOptions.Top ? -offset : position == MoveAnimationOptions.Bottom ? offset : 0;
        }
    }

    public class ScaleAnimation : MoveAnimation
    {
        double scale = 1;

        public ScaleAnimation()
        {
            PositionIn = MoveAnimationOptions.Center;
            PositionOut = MoveAnimationOptions.Center;
        }

        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);
            if (content != null)
            {
                scale = content.Scale;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);
            if (content != null)
            {
                content.Scale = scale;
            }
        }

        public override Task Appearing(View content, PopupPage page)
        {
            if (content == null)
            {
                return base.Appearing(content, page);
            }
            content.Scale = scale * ScaleIn;
            return Task.WhenAll(base.Appearing(content, page), content.ScaleTo(scale, DurationIn, EasingIn));
        }

        public override Task Disappearing(View content, PopupPage page)
        {
            if (content == null)
            {
                return base.Disappearing(content, page);
            }
            scale = content.Scale;
            return Task.WhenAll(base.Disappearing(content, page), content.ScaleTo(scale * ScaleOut, DurationOut, EasingOut));
        }
    }
}
