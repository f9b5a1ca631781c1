/*
 * Fills its SkiaSharp canvas with a top-to-bottom linear gradient between two fixed colours each
 * time the canvas paints.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelritro.Mobile.LorlaRex.TheApp.Shared
{
    public partial class GreenGradientView : ContentView
    {
        public GreenGradientView()
        {
            InitializeComponent();
        }

        private void GreenGradientCanvas_PaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            SKImageInfo imageinfo = args.Info;
            SKSurface surface = args.Surface;
            SKCanvas canvas = surface.Canvas;

            // Clearing first discards the previous frame's pixels before the new gradient is
            // drawn.
            canvas.Clear();         

            using (var paint = new SKPaint())
            {
                // Info holds the surface size in pixels, so the rectangle covers the whole surface
                // whatever its layout size.
                var surfaceWidth = imageinfo.Width;
                var surfaceHeight = imageinfo.Height;
                var rect = new SKRect(0, 0,surfaceWidth,surfaceHeight);
                // Both end points share the left x, so the colour changes only vertically: offset
                // 0 at the top and offset 1 at the bottom. The rectangle spans exactly one
                // gradient length, so Repeat tiling never shows.
                paint.Shader = SKShader.CreateLinearGradient(
                            new SKPoint(rect.Left, rect.Top),
                            new SKPoint(rect.Left, rect.Bottom),
                            new[] { SKColor.Parse("#C6DB00"), SKColor.Parse("#ADBF00") },
                            new[] { 0f, 1f },
                            SKShaderTileMode.Repeat);                            
                canvas.DrawRect(rect, paint);
            }
        }
    }
}
