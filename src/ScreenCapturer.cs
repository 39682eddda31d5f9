using AppKit;

using System;
using Foundation;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using AlveNix.Cag.Core.Agent;

namespace Tray_Mac
{
    public class ScreenCapturer
    { 
        public static Image GetScreenShot(bool isthumbnail)
            {
                return GetScreenShot_Command(isthumbnail);
            }
            public static Image GetScreenShot_Command(bool isthumbnail)
            {
                string tempfolder=AlveNix.Cag.Core.Agent.Environment.GetTempDirFileName(true)+".png";
                Process.Start("/usr/sbin/screencapture", $"-x -t jpg \"{tempfolder}\"").WaitForExit();
                var img=Image.FromFile(tempfolder);
                File.Delete(tempfolder);
                if(isthumbnail)
                {
                    float ratio=(float)img.Height/(float)img.Width;
                    if(ratio>1)
                        img=img.GetThumbnailImage(img.Width*200/img.Height,200,()=>false,IntPtr.Zero);
                    else
                        img=img.GetThumbnailImage(200,img.Height*200/img.Width,()=>false,IntPtr.Zero);
                }
                return img;
            }
    }
}
