/*
 * Shows a branded in-progress window with localized text and a hide button that closes it.
 * AwakeFromNib loads the logo from the brand directory and sets the texts. It also hooks WillClose
 * to dispose the window and force a collection, so the instance must not be used after it closes.
 */
using System;

using Foundation;
using AppKit;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
    [Register("RtoInProgressWindow")]
    public partial class RtoInProgressWindow : NSWindow
    {
        /// <summary>
        /// Brand assets are loaded per window instance, when the window is constructed.
        /// </summary>
        private UIBrand branding = new AlveNix.Cag.Core.Agent.UIBrand(AlveNix.Cag.Core.Agent.Environment.GetBrandDir());

        public RtoInProgressWindow(IntPtr handle) : base(handle)
        {

        }

        [Export("initWithCoder:")]
        public RtoInProgressWindow(NSCoder coder) : base(coder)
        {

        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            SetLogo();
            SetLocalizedText();

            this.WillClose += (a, b) =>
            {
                this.Dispose();
                GC.Collect();
            };
        }

        private void SetLogo()
        {
            // Fix NSImageView+NSCachedImageRep missing memory warning
            using (new NSAutoreleasePool())
            {
                var image = branding?.LoginLogo;
                if (image != null)
                {
                    using (new NSAutoreleasePool())
                    {
                        // Converted at the logo's own pixel size. The System.Drawing image can
                        // then be disposed, because the NSImage is decoded from separate PNG
                        // bytes.
                        primaryLogo.Image = ImageManipulation.ImageToNSImage(image, image.Width, image.Height);
                        image.Dispose();
                        primaryLogo.Image.CacheMode = NSImageCacheMode.Never;
                    }
                }

                // Scaling is applied whether or not a logo was found.
                primaryLogo.ImageScaling = NSImageScale.ProportionallyUpOrDown;
            }
        }

        private void SetLocalizedText()
        {
            btnHide.Title = Localization.LocStr("rto.in.progress.hide", "");

            inProgressLabel.StringValue = Localization.LocStr("rto.in.progress", "");
        }

        [Action("btnHideAct:")]
        void btnHideAct(Foundation.NSObject sender)
        {
            // Closing raises WillClose, whose handler disposes this window.
            this.Close();
        }
    }
}
