// Stand-in for Managed DirectX 9 (Microsoft.DirectX, Microsoft.DirectX.Direct3D), a device library
// that is not here. There is no Direct3D device, so a Surface points at nothing. Only the members
// that TomatoCF calls.

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float valueX, float valueY, float valueZ)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        }

        public static Vector3 operator *(Vector3 source, float scale)
        {
            return new Vector3(source.X * scale, source.Y * scale, source.Z * scale);
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public class Surface
    {
        /// <summary>
        /// The IDirect3DSurface9 behind this surface: null, as no device made it.
        /// </summary>
        public unsafe void* UnmanagedComPointer
        {
            get { return null; }
        }
    }
}
