using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace TextEditerControl
{
    /// <summary>
    /// Draws the blinking caret of the editor.
    /// </summary>
    public class CaretLayer : FrameworkElement
    {
        /// <summary>
        /// Each tick flips the caret, so it is shown for 530 ms and hidden for 530 ms.
        /// </summary>
        private readonly DispatcherTimer blinkTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(530) };
        private Rect caretRectangle;
        private bool isVisible;
        private bool blinkOn;
        private float scale = 1;

        public CaretLayer()
        {
            // Clicks pass through to the editor below.
            IsHitTestVisible = false;
            blinkTimer.Tick += (sender, e) =>
            {
                blinkOn = !blinkOn;
                InvalidateVisual();
            };
        }

        public void SetScale(float scale)
        {
            // Zero or negative scales fall back to 1, which keeps the division in OnRender finite.
            this.scale = scale > 0 ? scale : 1;
            InvalidateVisual();
        }

        public void Show(Rect caretRectangle)
        {
            this.caretRectangle = caretRectangle;
            isVisible = true;
            blinkOn = true;
            // Restarting the timer keeps the caret visible for a full interval after each call.
            blinkTimer.Stop();
            blinkTimer.Start();
            InvalidateVisual();
        }

        public void Hide()
        {
            isVisible = false;
            blinkTimer.Stop();
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (isVisible && blinkOn)
            {
                // The editor is scaled as a whole, so the caret is made thinner by the same factor.
                drawingContext.DrawRectangle(Brushes.Black, null,
                    new Rect(caretRectangle.X, caretRectangle.Y, caretRectangle.Width / scale, caretRectangle.Height));
            }
        }
    }
}
