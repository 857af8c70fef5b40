// Stand-in for the Planet engine, the 3D world and artificial-life renderer that TomatoCF draws
// through. It is not rebuilt here: it draws nothing and keeps the state that the window sets and
// reads. Only the members that TomatoCF calls.

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Planet
{
    public class clsPlanet : IDisposable
    {
        public bool boolUniverseUse;
        public bool boolLifeUpdate;
        public float LifeLOD;
        public float WalkThroughPitch;
        public float WalkThroughYaw;
        public clsWPFDx WPFDx;
        public clsALife ALife = new clsALife();
        public Vector3 CameraLookAt = new Vector3(0, 0, 0);
        public Vector3 LatitudeUp = new Vector3(0, 1, 0);

        public void WPFDxCreate(bool boolWindowed, int width, int height, bool boolMultiThread)
        {
            WPFDx = new clsWPFDx();
            WPFDxSetSize(width, height);
        }

        public void WPFDxSetSize(int width, int height)
        {
            WPFDx.DXSurface = new Surface();
        }

        public void CheckSurface()
        {
        }

        /// <summary>
        /// Reads the world file; throws when it is missing or can't be read.
        /// </summary>
        public void FileOpen(string path)
        {
            File.ReadAllBytes(path);
        }

        public void Render(float stepTime)
        {
        }

        public void Dispose()
        {
            WPFDx.DXSurface = null;
        }
    }

    public class clsWPFDx
    {
        public Surface DXSurface;

        public bool CheckDeviceStateEx()
        {
            return DXSurface != null;
        }
    }

    public class clsALife
    {
        private readonly List<clsModel> mModels = new List<clsModel>();

        public clsModel Model(int index)
        {
            while (mModels.Count <= index)
            {
                mModels.Add(new clsModel());
            }
            return mModels[index];
        }
    }

    public class clsModel
    {
        private readonly List<clsLife> mLives = new List<clsLife>();

        public int LifeCount
        {
            get { return mLives.Count; }
        }

        public void Add(int kind)
        {
            mLives.Add(new clsLife());
        }

        public clsLife Life(int index)
        {
            return mLives[index];
        }
    }

    public class clsLife
    {
        public Vector3 Position;

        public void CreateLife(Vector3 position, bool boolRandom)
        {
            Position = position;
        }
    }
}
