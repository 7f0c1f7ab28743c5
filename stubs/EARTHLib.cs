// Stand-in for EARTHLib, the viewer's COM automation library, which cannot run here. It keeps the
// camera it is given and prints each camera change and search.
using System;

namespace EARTHLib
{
    public class CameraInfoGE
    {
        public double FocusPointLatitude { get; set; }
        public double FocusPointLongitude { get; set; }
        public double FocusPointAltitude { get; set; }
        public double Range { get; set; }
        public double Tilt { get; set; }
        public double Azimuth { get; set; }

        internal CameraInfoGE CopyTo(CameraInfoGE target)
        {
            target.FocusPointLatitude = FocusPointLatitude;
            target.FocusPointLongitude = FocusPointLongitude;
            target.FocusPointAltitude = FocusPointAltitude;
            target.Range = Range;
            target.Tilt = Tilt;
            target.Azimuth = Azimuth;
            return target;
        }
    }

    public class CameraInfoGEClass : CameraInfoGE
    {
    }

    public class SearchControllerGE
    {
        public void Search(string searchString)
        {
            Console.WriteLine("Search " + searchString);
        }
    }

    public class ApplicationGE
    {
        private readonly object sync = new object();
        private readonly CameraInfoGE current = new CameraInfoGEClass();
        private readonly SearchControllerGE searchController = new SearchControllerGE();

        public SearchControllerGE SearchController
        {
            get { return searchController; }
        }

        /// <summary>
        /// Returns a copy, so a caller's snapshot does not follow later camera changes.
        /// </summary>
        public CameraInfoGE GetCamera(int considerTerrain)
        {
            lock (sync)
            {
                return current.CopyTo(new CameraInfoGEClass());
            }
        }

        /// <summary>
        /// Speed is only printed here: this stub takes the camera at once, while the real EARTHLib
        /// flies to it at that speed.
        /// </summary>
        public void SetCamera(CameraInfoGE camera, double speed)
        {
            lock (sync)
            {
                camera.CopyTo(current);
            }
            Console.WriteLine("SetCamera range=" + camera.Range + " lat=" + camera.FocusPointLatitude + " lon=" + camera.FocusPointLongitude + " azimuth=" + camera.Azimuth + " tilt=" + camera.Tilt + " speed=" + speed);
        }

        /// <summary>
        /// Gives 0, not a window handle as the real EARTHLib does.
        /// </summary>
        public int GetMainHwnd()
        {
            return 0;
        }

        public int GetRenderHwnd()
        {
            return 0;
        }
    }
}
