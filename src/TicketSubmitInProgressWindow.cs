/*
 * Shows a branded ticket-submission progress window with settable text, a progress indicator that
 * the caller starts and stops, and a close button. AwakeFromNib sets the logo, the localized
 * default texts and a close handler that disposes the window. Content and the progress methods
 * therefore need the nib loaded and the window not yet closed.
 */
using System;

using Foundation;
using AppKit;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
    [Register("TicketSubmitInProgressWindow")]
    public partial class TicketSubmitInProgressWindow : NSWindow
    {
        private UIBrand branding = new AlveNix.Cag.Core.Agent.UIBrand(AlveNix.Cag.Core.Agent.Environment.GetBrandDir());

        /// <summary>
        /// Write-only property that sets the label directly. Setting it after the nib loads
        /// replaces the default text that AwakeFromNib sets.
        /// </summary>
        public string Content
        {
            set
            {
                contentLabel.StringValue = value;
            }
        }

        public TicketSubmitInProgressWindow(IntPtr handle) : base(handle)
        {

        }

        [Export("initWithCoder:")]
        public TicketSubmitInProgressWindow(NSCoder coder) : base(coder)
        {

        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // Fix NSImageView+NSCachedImageRep missing memory warning
            var image = branding?.PrimaryLogo;
            if (image != null)
            {
                using (new NSAutoreleasePool())
                {
                    // Converted at the logo's own pixel size, after which the System.Drawing image
                    // is disposed, because the NSImage holds separate PNG-decoded data.
                    brandingLogo.Image = ImageManipulation.ImageToNSImage(image, image.Width, image.Height);
                    image.Dispose();
                    brandingLogo.Image.CacheMode = NSImageCacheMode.Never;
                }
            }

            brandingLogo.ImageScaling = NSImageScale.ProportionallyUpOrDown;

            btnClose.Title = Localization.LocStr("generic.close", "");
            contentLabel.StringValue = Localization.LocStr("ticket.submit.progress", "");

            // Disposing on close means any later call to Content or the progress methods would
            // reach a disposed window.
            this.WillClose += (a, b) =>
            {
                this.Dispose();
                GC.Collect();
            };
        }

        [Action("btnCloseAct:")]
        void btnCloseAct(Foundation.NSObject sender)
        {
            this.Close();
        }

        /// <summary>
        /// Unhides the indicator before animating so it is visible. StopProgressBarAnimation hides
        /// it again.
        /// </summary>
        public void StartProgressBarAnimation()
        {
            progressBar.Hidden = false;
            progressBar.StartAnimation(this);
        }

        public void StopProgressBarAnimation()
        {
            progressBar.Hidden = true;
            progressBar.StopAnimation(this);
        }
    }
}
