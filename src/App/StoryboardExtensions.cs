using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace App
{
    /// <summary>
    /// Starts a storyboard of chained animation steps on an element.
    /// </summary>
    public static class StoryboardExtensions
    {
        /// <summary>
        /// The arguments are those of Storyboard.Begin, kept until the storyboard starts.
        /// </summary>
        public static StoryboardChain MakeStoryboard(this FrameworkElement element, FrameworkElement containingObject,
            bool isControllable, HandoffBehavior handoffBehavior, FrameworkTemplate template)
        {
            return new StoryboardChain(element, containingObject, isControllable, handoffBehavior, template);
        }
    }

    /// <summary>
    /// A storyboard whose steps animate one element side by side. Each step takes its end value as
    /// the element's own value, so a step that stops at its end does not fall back.
    /// </summary>
    public sealed class StoryboardChain
    {
        private readonly Storyboard storyboard = new Storyboard();
        private readonly FrameworkElement element;
        private readonly FrameworkElement containingObject;
        private readonly bool isControllable;
        private readonly HandoffBehavior handoffBehavior;
        private readonly FrameworkTemplate template;

        internal StoryboardChain(FrameworkElement element, FrameworkElement containingObject, bool isControllable,
            HandoffBehavior handoffBehavior, FrameworkTemplate template)
        {
            this.element = element;
            this.containingObject = containingObject;
            this.isControllable = isControllable;
            this.handoffBehavior = handoffBehavior;
            this.template = template;
        }

        /// <summary>
        /// Animates the element's Scale property to the given value.
        /// </summary>
        public StoryboardChain SlideZoom(double ms, double scale, FillBehavior fill)
        {
            var property = DependencyPropertyDescriptor.FromName("Scale", element.GetType(), element.GetType()).DependencyProperty;
            return Add(property, ms, null, scale, fill);
        }

        public StoryboardChain FadeIn(double ms, FillBehavior fill)
        {
            return Add(UIElement.OpacityProperty, ms, 0, 1, fill);
        }

        public StoryboardChain FadeOut(double ms, FillBehavior fill)
        {
            return Add(UIElement.OpacityProperty, ms, null, 0, fill);
        }

        /// <summary>
        /// Animates Width. A from of -1 starts at the current ActualWidth, since Width is often NaN
        /// and an animation cannot start from NaN.
        /// </summary>
        public StoryboardChain Slide(double ms, double to, double from, FillBehavior fill)
        {
            return Add(FrameworkElement.WidthProperty, ms, from == -1 ? element.ActualWidth : from, to, fill);
        }

        public StoryboardChain AddComplete(EventHandler handler)
        {
            return Begin(handler);
        }

        /// <summary>
        /// Attaches the handler, when one is given, to Completed and starts the storyboard.
        /// </summary>
        public StoryboardChain Begin(EventHandler handler)
        {
            if (handler != null)
                storyboard.Completed += handler;
            storyboard.Begin(containingObject, template, handoffBehavior, isControllable);
            return this;
        }

        private StoryboardChain Add(DependencyProperty property, double ms, double? from, double to, FillBehavior fill)
        {
            var animation = new DoubleAnimation
            {
                // Read before the end value is set below.
                From = from ?? (double)element.GetValue(property),
                To = to,
                Duration = TimeSpan.FromMilliseconds(ms),
                FillBehavior = fill
            };
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath(property));
            storyboard.Children.Add(animation);
            element.SetValue(property, to);
            return this;
        }
    }
}
