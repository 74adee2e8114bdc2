using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Plays an animated GIF: its frames are decoded and shown one after the other, forever, each
    /// for the delay stored in the frame (100 ms when the frame has none).
    /// </summary>
    public class GifAnimation : Viewbox
    {
        private readonly Image _image = new Image();

        public GifAnimation()
        {
            Child = _image;
        }

        /// <summary>
        /// Decodes the GIF in the stream (read from its start) and starts the animation.
        /// </summary>
        public void CreateGifAnimation(MemoryStream memoryStream)
        {
            memoryStream.Position = 0;
            var decoder = new GifBitmapDecoder(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            var frames = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
            var time = TimeSpan.Zero;
            foreach (var frame in decoder.Frames)
            {
                frames.KeyFrames.Add(new DiscreteObjectKeyFrame(frame, KeyTime.FromTimeSpan(time)));
                time += TimeSpan.FromMilliseconds(GetDelay(frame));
            }
            frames.Duration = time;
            _image.Source = decoder.Frames[0];
            if (decoder.Frames.Count > 1)
            {
                _image.BeginAnimation(Image.SourceProperty, frames);
            }
        }

        /// <summary>
        /// Frame delay in milliseconds; the GIF stores it in hundredths of a second.
        /// </summary>
        private static int GetDelay(BitmapFrame frame)
        {
            var metadata = frame.Metadata as BitmapMetadata;
            if (metadata != null && metadata.ContainsQuery("/grctlext/Delay"))
            {
                var delay = Convert.ToInt32(metadata.GetQuery("/grctlext/Delay")) * 10;
                if (delay > 0) return delay;
            }
            return 100;
        }
    }
}
