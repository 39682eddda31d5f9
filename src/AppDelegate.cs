using AppKit;
using Foundation;
using AlveNix.Cag.Core.Tray;
using System;
using NLog;
using ObjCRuntime;

namespace Tray_Mac
{
    [Register ("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        MainWindowController mainWindowController;

        [Outlet]
        public NSMenuItem pmOff30Min { get; set; }

        [Outlet]
        public NSMenuItem pmModeMenuItem { get; set; }

        [Outlet]
        public NSMenuItem pmOff1Hour { get; set; }

        [Outlet]
        public NSMenuItem pmOff2Hours { get; set; }

        [Outlet]
        public NSMenuItem pmOffToday { get; set; }

        public override void DidFinishLaunching (NSNotification notification)
        {
            Logger.Info("Setting up post-launch actions");

            NSAppleEventManager em = NSAppleEventManager.SharedAppleEventManager;
            em.SetEventHandler (this, new Selector ("handleGetURLEvent:withReplyEvent:"), AEEventClass.Internet, AEEventID.GetUrl);

            mainWindowController = new MainWindowController ();
            mainWindowController.Window.MakeKeyWindow();
        }
        
        public override void WillTerminate (NSNotification notification)
        {
        }

        [Export ("handleGetURLEvent:withReplyEvent:")]
        void HandleGetURLEvent (NSAppleEventDescriptor descriptor, NSAppleEventDescriptor replyEvent)
        {
            try {

                Logger.Info("URL event");
                string code = "----";
                uint code_id = (uint)((code [0] << 24) | (code [1] << 16) | (code [2] << 8) | (code [3] << 0));
                string text = descriptor.ParamDescriptorForKeyword (code_id).StringValue;

                Logger.Info("URL event string received");
                TunnelAgentArgs tunnelAgentArgs = new TunnelAgentArgs(text);
                CsmRtoArgs csmRtoArgs = new CsmRtoArgs(tunnelAgentArgs.UserName, tunnelAgentArgs.LoginSession, tunnelAgentArgs.CagId, tunnelAgentArgs.HostName,tunnelAgentArgs.CommsType,tunnelAgentArgs.DeviceKey);
                mainWindowController.View_CsmRtoRequest (this, csmRtoArgs);              
            }
            catch(Exception ex)
            {
                Logger.Warn (ex, "Error handling URL event");
            }

        }

        void ReleaseDesignerOutlets ()
        {
            if (pmOff30Min != null) {
                pmOff30Min.Dispose ();
                pmOff30Min = null;
            }

            if (pmModeMenuItem != null) {
                pmModeMenuItem.Dispose ();
                pmModeMenuItem = null;
            }

            if (pmOff1Hour != null) {
                pmOff1Hour.Dispose ();
                pmOff1Hour = null;
            }

            if (pmOff2Hours != null) {
                pmOff2Hours.Dispose ();
                pmOff2Hours = null;
            }

            if (pmOffToday != null) {
                pmOffToday.Dispose ();
                pmOffToday = null;
            }
        }
    }
}
